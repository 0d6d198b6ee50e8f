/*
 * Builds a page with no navigation bar whose binding context is an iOS-specific view model on iOS
 * and a default one on every other platform; both are given this page's Navigation.
 */
using Rg.Plugins.Popup.Services;
using Shared.ViewModels.Printing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Views.Printing
{
   [XamlCompilation(XamlCompilationOptions.Compile)]
   public partial class PrintDeviceSelectView : Controls.Pages.ELRANEXContentPage
   {
      public PrintDeviceSelectView() : base()
      {
         // Runs first so the XAML-defined elements exist before the binding context is assigned
         // below.
         InitializeComponent();

         // Hide navigation bar
         NavigationPage.SetHasNavigationBar(this, false);

         // Set binding context
         if (Device.RuntimePlatform == Device.iOS)
         {
            // Device.RuntimePlatform is compared with Device.iOS, so only iOS takes this branch.
            BindingContext = new PrintDeviceSelectViewModelIOS(Navigation);
         }
         else
         {
            BindingContext = new PrintDeviceSelectViewModelDefault(Navigation);
         }
      }
   }
}
