using System;
using Xamarin.Forms;
using Shared.ViewModels.Base;
using Shared.WebApi;

namespace Shared.ViewModels.Help
{
    /// <summary>
    /// Help for one screen: the server's help text for the screen's tag, fetched when the page
    /// first appears.
    /// </summary>
    public class PageHelpViewModel : BaseViewModel
    {
        private string screen;
        private string helpText = "";

        public override string SecondaryHeaderDisplayString
        {
            get { return screen == "HELP" ? "HELP" : screen + " HELP"; }
        }

        public string HelpText
        {
            get { return helpText; }
        }

        public PageHelpViewModel(INavigation navigation, string screen) : base(navigation)
        {
            this.screen = screen ?? "";
        }

        public override async void ViewAppearing(bool firstApperance)
        {
            base.ViewAppearing(firstApperance);

            if (!firstApperance) { return; }

            await ShowWaitScreen("retrieving help...");

            var api = new WebApiHelp();
            var response = await api.Get(settings.User, screen);

            // A failed request and an empty text read the same to the user.
            if (response.Status == 1 && !String.IsNullOrEmpty(response.Text))
                helpText = response.Text;
            else
                helpText = "Sorry, but there is no help available for this screen.";

            NotifyPropertyChanged(nameof(HelpText));

            await HideWaitScreen();
        }
    }
}
