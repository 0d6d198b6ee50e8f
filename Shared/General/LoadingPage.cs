using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Shared.General
{
    /// <summary>
    /// The wait screen: a popup with a spinner and a line of text over the current page. Show
    /// while it is up only changes the text; Hide takes it down.
    /// </summary>
    public class LoadingPage : PopupPage
    {
        private static LoadingPage current;
        private readonly Label label;

        private LoadingPage(string text)
        {
            CloseWhenBackgroundIsClicked = false;
            BackgroundColor = Color.FromRgba(0, 0, 0, 0.5);

            label = new Label
            {
                Text = text,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            };
            label.SetDynamicResource(Label.TextColorProperty, "fontLight");

            var spinner = new ActivityIndicator { IsRunning = true, Color = Color.White };

            Content = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Spacing = 12,
                Children = { spinner, label }
            };
        }

        public static async Task Show(string text)
        {
            if (current != null)
            {
                current.label.Text = text;
                return;
            }
            current = new LoadingPage(text);
            await PopupNavigation.PushAsync(current, false);
        }

        public static async Task Hide()
        {
            var page = current;
            current = null;
            // Only taken down while it is the top popup, so a popup opened over it stays.
            if (page != null && PopupNavigation.Instance.PopupStack.LastOrDefault() == page)
                await PopupNavigation.PopAsync(false);
        }

        // The wait screen cannot be backed out of.
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
