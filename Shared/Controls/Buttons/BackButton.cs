/*
 * Sets the whole look of the back button in its constructor, so placing one needs no properties.
 */
using Xamarin.Forms;

namespace Shared.Controls.Buttons
{
    /// <summary>
    /// The footer's BACK button: a NavigationButton with the back icon and caption preset.
    /// </summary>
    public class BackButton : NavigationButton
    {
        public BackButton()
        {
            Text = "BACK";
            // ImageResourceExtension is called directly, with no service provider, to turn the
            // embedded resource name into an ImageSource.
            ImageIcon = (ImageSource)((Xamarin.Forms.Xaml.IMarkupExtension)new ImageResourceExtension { Source = "Shared.Resources.Images.circle_back.png" }).ProvideValue(null);
            ImagePadding = new Thickness(5);
            TextPadding = new Thickness(3, 0, 0, 0);
            HorizontalTextAlignment = TextAlignment.Start;
            HorizontalOptions = LayoutOptions.Fill;
            VerticalOptions = LayoutOptions.Fill;
            // These are dynamic resources, so the colours follow the resource dictionary when a
            // theme replaces those keys.
            SetDynamicResource(BackColorProperty, "colorBackgroundDark");
            SetDynamicResource(TextColorProperty, "fontLight");
        }
    }
}
