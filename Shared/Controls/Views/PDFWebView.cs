using Xamarin.Forms;

namespace Shared.Controls.Views
{
    /// <summary>
    /// Shows the PDF file at Uri (a local path); the platform renderer opens it in its viewer.
    /// </summary>
    public class PDFWebView : WebView
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(string), typeof(PDFWebView), null);

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }
    }
}
