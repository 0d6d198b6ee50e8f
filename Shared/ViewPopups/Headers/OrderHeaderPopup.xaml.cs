/*
 * Shows an order header in a popup bound to its view model and relays that model's header-deletion
 * callback to this page's OnHeaderDeleted field.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;

using Ordering = Shared.Ordering;

using Shared.Delegates;
using Shared.ViewModels.Base;
using Shared.ViewModels.Headers;

namespace Shared.ViewPopups.Headers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderHeaderPopup : PopupPage
    {
        public Delegates.Delegates.OnHeaderDeletedDelegate OnHeaderDeleted;

        public OrderHeaderPopup(Ordering.Headers.Order order)
        {
            InitializeComponent();

            var viewModel = new OrderHeaderPopupViewModel(order);
            BindingContext = viewModel;
            // Reads the field at call time, so handlers set after construction still fire; unset,
            // nothing happens.
            viewModel.OnHeaderDeleted = header => OnHeaderDeleted?.Invoke(header);
        }
    }
}
