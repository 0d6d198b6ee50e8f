/*
 * Sets up printing for one order: the page hides its navigation bar and passes the order to its
 * view model.
 */
using Shared.Ordering.Headers;
using Shared.ViewModels.Printing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Views.Printing
{
[global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
public partial class PrintSetupView : Shared.Controls.Pages.ELRANEXContentPage {
        public PrintSetupView(Order order)
        {
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            // Bindings in the XAML loaded by InitializeComponent resolve against this view model,
            // which also receives the page's Navigation.
            this.BindingContext = new PrintSetupViewModel(order, Navigation);
        }
    }
}
