/*
 * Sets up an order page: it picks how many columns the item list shows, builds the view model
 * through a factory with the page's navigation, and gives the model callbacks to batch list
 * updates and move keyboard focus to the entry. The view model becomes the binding context only
 * after every callback is set.
 */
using System.Linq;
using Shared.Delegates;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers;
using Shared.ViewModels.Ordering;
using Shared.ViewModels.Ordering.Factories;
using Syncfusion.ListView.XForms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Views.Ordering
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderView
    {
        public OrderView(Order order, params object[] parameters)
        {
            this.InitializeComponent();

            int listColumnCount = -1;

            if (order != null)
            {
                ParameterReader reader = new ParameterReader(order.Parameters);
                listColumnCount = reader.ListColumnCount;
            }

            // A null order, or a column count below 1 from its parameters, falls back to two
            // columns on tablets and one elsewhere.
            if (listColumnCount < 1)
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    listColumnCount = 2;
                }
                else
                {
                    listColumnCount = 1;
                }
            }

            ((GridLayout)this.lstItems.LayoutManager).SpanCount = listColumnCount;

            NavigationPage.SetHasNavigationBar(
                page: this,
                value: false);

            OrderViewModelFactory factory = new OrderViewModelFactory(order, parameters);

            OrderViewModel viewModel = factory.Create(this.Navigation);

            // Lets the view model wrap a run of item changes between the list's BatchBegin and
            // BatchCommit.
            viewModel.BatchBegin = () =>
            {
                this.lstItems.BatchBegin();
            };

            viewModel.BatchEnd = () =>
            {
                this.lstItems.BatchCommit();
            };

            viewModel.FocusRequest = this.focusRequested;

            viewModel.FocusDismiss = this.focusDismissed;

            this.BindingContext = viewModel;
        }

        private void focusRequested()
        {
            try
            {
                // Focuses the entry only when this page is on top of the navigation stack, so a
                // request while another page covers it does nothing; any exception is ignored.
                if (this.Navigation.NavigationStack.LastOrDefault() == this)
                {
                    this.entry.Focus();
                }
            }
            catch
            {
            }
        }

        private void focusDismissed()
        {
            try
            {
                this.entry.Unfocus();
            }
            catch
            {
            }
        }
    }
}
