using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Shared.Controls.Pages;
using Shared.ViewModels.Status;

namespace Shared.Views.Status
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatusDisabledView : ELRANEXContentPage
    {
        /// <summary>
        /// Shown in place of the app while the server keeps this device disabled; the view model
        /// keeps asking and restarts the app once the device is enabled.
        /// </summary>
        public StatusDisabledView()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            BindingContext = new StatusDisabledViewModel(Navigation);
        }
    }
}
