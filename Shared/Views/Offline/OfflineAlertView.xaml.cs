/*
 * Code-behind for a compiled XAML page that hides its navigation bar and binds to an offline view
 * model.
 */
using Shared.ViewModels.Offline;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Views.Offline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfflineAlertView
    {
        public OfflineAlertView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The view model is given this page's own Navigation object.
            BindingContext = new OfflineViewModelV2(Navigation);
        }
    }
}
