// Stand-in for Forms9Patch's Label: a Xamarin.Forms Label showing HtmlText as its HTML text.
using Xamarin.Forms;

namespace Forms9Patch
{
    public class Label : Xamarin.Forms.Label
    {
        public static readonly BindableProperty HtmlTextProperty = BindableProperty.Create(
            nameof(HtmlText), typeof(string), typeof(Label), null, propertyChanged: (b, o, n) =>
            {
                var label = (Label)b;
                label.TextType = TextType.Html;
                label.Text = (string)n;
            });

        public string HtmlText
        {
            get => (string)GetValue(HtmlTextProperty);
            set => SetValue(HtmlTextProperty, value);
        }
    }
}
