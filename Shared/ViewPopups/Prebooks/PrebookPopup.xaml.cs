using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Shared.Ordering.Elements;
using Shared.ViewModels.Prebooks;

namespace Shared.ViewPopups.Prebooks
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrebookPopup : PopupPage
    {
        /// <summary>
        /// Lists the item's prebooked quantities by date; X closes the popup.
        /// </summary>
        public PrebookPopup(Item item)
        {
            InitializeComponent();
            BindingContext = new PrebookPopupViewModel(item);
        }
    }
}
