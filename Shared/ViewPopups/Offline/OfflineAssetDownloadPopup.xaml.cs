/*
 * Shows a modal popup that downloads offline asset sets. Show pushes the page, awaits the view
 * model's download, then pops the popup; the constructor builds that view model and binds it to
 * the page.
 */
using Rg.Plugins.Popup.Pages;
using Shared.ViewModels.Offline;
using Shared.WebApi.Offline.Assets;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewPopups.Offline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfflineAssetDownloadPopup : PopupPage
    {
        public static async Task Show(List<OfflineAssetSet> sets, bool allowCancel)
        {
            OfflineAssetDownloadPopup page = new OfflineAssetDownloadPopup(sets, allowCancel);
            await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(page);
            await page.Download();
            // Runs only after the download task completes, so the popup stays on screen for the
            // whole download.
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
        }

        OfflineAssetDownloadViewModel viewModel;

        public OfflineAssetDownloadPopup(List<OfflineAssetSet> sets, bool allowCancel)
		{
			InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // Stops a tap outside the popup from dismissing it mid-download.
            CloseWhenBackgroundIsClicked = false;

            viewModel = new OfflineAssetDownloadViewModel(sets, allowCancel);

            BindingContext = viewModel;
        }

        public async Task Download()
        {
            await viewModel.Download();
        }
	}
}
