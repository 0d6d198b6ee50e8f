/*
 * Shows an AR header in a popup bound to a view model built from that AR, and passes the view
 * model's header-deleted notice on to this page's OnHeaderDeleted.
 */
using Rg.Plugins.Popup.Pages;
using Shared.Delegates;
using Shared.Ordering.Headers;
using Shared.Ordering.Headers.Base;
using Shared.ViewModels.Headers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewPopups.Headers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ARHeaderPopup : PopupPage
    {
        public Delegates.Delegates.OnHeaderDeletedDelegate OnHeaderDeleted;

        public ARHeaderPopup(AR ar)
        {
            InitializeComponent();

            ARHeaderPopupViewModel viewModel = new ARHeaderPopupViewModel(ar);
            BindingContext = viewModel;

            // OnHeaderDeleted is read when the notice fires, so a handler set after construction
            // still gets it; with none set, the notice is dropped.
            viewModel.OnHeaderDeleted = (Header header) =>
            {
                OnHeaderDeleted?.Invoke(header);
            };
        }
    }
}
