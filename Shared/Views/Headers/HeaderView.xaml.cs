/*
 * Builds the header page from compiled XAML, hides its navigation bar, and binds it to a view
 * model given the page's navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Shared.ViewModels.Headers;

namespace Shared.Views.Headers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderView
    {
        public HeaderView()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = new HeaderViewModel(Navigation);
        }
    }
}
