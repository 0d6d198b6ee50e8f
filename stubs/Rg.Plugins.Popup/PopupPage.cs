// Stand-in for Rg.Plugins.Popup's PopupPage: a page that PopupNavigation shows over the app's pages.
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public ScaleAnimation Animation { get; set; }

        public bool CloseWhenBackgroundIsClicked { get; set; } = true;
    }
}
