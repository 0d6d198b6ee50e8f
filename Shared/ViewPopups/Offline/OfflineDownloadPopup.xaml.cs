/*
 * Shows a modal popup that runs an offline data download and reports whether it succeeded. Show
 * first runs an optional customizer pre-download step, and only when that step returns true does
 * it push the popup, await the download and then pop the popup. The popup binds to a view model
 * built from the parameters, which carries the download work.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Shared.ViewModels.Offline;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewPopups.Offline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfflineDownloadPopup : PopupPage
    {
        /// <summary>
        /// Bundles download options handed to the view model; by default one user, no cancelling,
        /// no notification and no minimum data age.
        /// </summary>
        public class OfflineDownloadParameters
        {
            public Setup.Config.User User;
            public int UserCount = 1;
            public bool AllowCancel = false;
            public DateTime? MinimumDataAge;
            public bool NotifyWhenDone = false;

            public OfflineDownloadParameters(Setup.Config.User user, int userCount = 1, bool allowCancel = false, DateTime? minimumDataAge = null, bool notifyWhenDone = false)
            {
                this.User = user;
                this.UserCount = userCount;
                this.AllowCancel = allowCancel;
                this.MinimumDataAge = minimumDataAge;
                this.NotifyWhenDone = notifyWhenDone;
            }
        }

        private OfflineDownloadViewModel viewModel;

        /// <summary>
        /// Returns false without showing anything when the pre-download step returns false; the pop
        /// follows the awaited download, so the popup stays visible throughout.
        /// </summary>
        public static async Task<bool> Show(OfflineDownloadParameters parameters)
        {
            var successful = false;
            var preDownload = true;

            if (App.Customizer != null)
            {
                Customization.ICustomPreOfflineDownload preOfflineDownload = App.Customizer?.GetPreOfflineDownload();
                if (preOfflineDownload != null)
                    preDownload = await preOfflineDownload.Perform();
            }

            if (preDownload)
            {
                var popup = new OfflineDownloadPopup(parameters);
                await PopupNavigation.PushAsync(popup, false);
                successful = await popup.Download();
                await PopupNavigation.PopAsync(false);
            }

            return successful;
        }

        public OfflineDownloadPopup(OfflineDownloadParameters parameters)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // Background taps cannot dismiss the popup, so only Show removes it.
            this.CloseWhenBackgroundIsClicked = false;

            viewModel = new OfflineDownloadViewModel(parameters);
            this.BindingContext = viewModel;
        }

        /// <summary>
        /// Delegates to the view model; Show calls this only after the popup is pushed.
        /// </summary>
        public async Task<bool> Download()
        {
            return await viewModel.Download();
        }
    }
}
