// Stand-in for Syncfusion's SfPdfViewer: reads the document from InputFileStream and shows its page count.
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public class SfPdfViewer : ContentView
    {
        public static readonly BindableProperty InputFileStreamProperty = BindableProperty.Create(
            nameof(InputFileStream), typeof(Stream), typeof(SfPdfViewer), null, propertyChanged: (b, o, n) => ((SfPdfViewer)b).Load((Stream)n));

        public Stream InputFileStream
        {
            get => (Stream)GetValue(InputFileStreamProperty);
            set => SetValue(InputFileStreamProperty, value);
        }

        public bool PreserveSignaturePadOrientation { get; set; }

        public int PageCount { get; private set; }

        private void Load(Stream stream)
        {
            PageCount = 0;
            Content = null;
            if (stream == null)
                return;

            var bytes = new MemoryStream();
            stream.CopyTo(bytes);
            string text = Encoding.ASCII.GetString(bytes.ToArray());
            if (!text.StartsWith("%PDF"))
            {
                Content = new Label { Text = "Not a PDF document" };
                return;
            }
            // Each page is an object of /Type /Page (the page tree nodes are /Type /Pages).
            PageCount = Regex.Matches(text, @"/Type\s*/Page(?![a-zA-Z])").Count;
            Content = new Label { Text = $"PDF document, {PageCount} page(s)" };
        }
    }
}
