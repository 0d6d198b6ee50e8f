/*
 * Builds the page from its XAML, hides the navigation bar, and binds it to an OfflineViewModelV2
 * that receives this page's Navigation.
 */
using Shared.Controls.Pages;
using Shared.ViewModels.Offline;
using Xamarin.Forms;

namespace Shared.Views.Offline
{
    public partial class OfflineViewV2 : ELRANEXContentPage
    {
        public OfflineViewV2()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Set after InitializeComponent, so the XAML-declared bindings exist and resolve
            // against this view model.
            BindingContext = new OfflineViewModelV2(Navigation);
        }
    }
}
