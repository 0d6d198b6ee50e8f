/*
 * Shows an order's totals as a compiled XAML page with no navigation bar, bound to a view model
 * built from the page's navigation, the order and an optional filter.
 */
using Shared.Controls.Pages;
using Shared.Ordering.Filters;
using Shared.Ordering.Headers;
using Shared.TemplateSelectors.Totals;
using Shared.ViewModels.Totals;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Views.Totals
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderTotalView : ELRANEXContentPage
    {
        public OrderTotalView(Order order, CheckInFilterItem filter = null)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The filter stays null when the caller omits it.
            BindingContext = new OrderTotalViewModel(Navigation, order, filter);
        }
    }
}
