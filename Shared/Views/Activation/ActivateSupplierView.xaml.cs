using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Shared.Controls.Pages;
using Shared.ViewModels.Activation;

namespace Shared.Views.Activation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivateSupplierView : ELRANEXContentPage
    {
        /// <summary>
        /// First activation page. A brand with its own supplier code shows the code and submits it
        /// by itself; otherwise the user types one.
        /// </summary>
        public ActivateSupplierView()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            BindingContext = new ActivationSupplierViewModel(Navigation);
        }
    }
}
