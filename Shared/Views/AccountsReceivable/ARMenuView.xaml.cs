/*
 * Builds a page for one AR record, hiding its navigation bar, and binds it to a view model given
 * the page's Navigation and record.
 */
using Shared.Ordering.Headers;
using Shared.ViewModels.AccountsReceivable;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Views.AccountsReceivable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ARMenuView
    {
        public ARMenuView(AR ar)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = new ARMenuViewModel(Navigation, ar);
        }
    }
}
