/*
 * Code-behind for a page that loads its XAML layout, hides the navigation bar and binds an
 * activation settings view model built with the page's Navigation.
 */
using Shared.ViewModels.Activation;
using Shared.Views.Activation;
using Microsoft.AppCenter.Analytics;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Shared.Views.Activation
{
    public partial class ActivateSettingsView : Controls.Pages.ELRANEXContentPage
    {
        public ActivateSettingsView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // A new view model is created for each page instance, so no state is shared between
            // pages.
            BindingContext = new ViewModels.Activation.ActivationSettingsViewModel(Navigation);
        }
    }

}
