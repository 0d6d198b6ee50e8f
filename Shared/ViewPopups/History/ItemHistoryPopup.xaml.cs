/*
 * Popup page whose compiled XAML layout binds to a history view model built from the item passed
 * in.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Shared.ViewModels.History;
using Rg.Plugins.Popup.Pages;
using Shared.Ordering.Elements;

namespace Shared.ViewPopups.History
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemHistoryPopup : PopupPage
    {
        public ItemHistoryPopup(Item item)
        {
            InitializeComponent ();
            // Set after InitializeComponent, so the loaded XAML bindings resolve against this
            // item's view model.
            BindingContext = new HistoryPopupViewModel(item);
        }
    }
}
