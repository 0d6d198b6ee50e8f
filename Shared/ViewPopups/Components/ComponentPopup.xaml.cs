using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Shared.Ordering.Elements;
using Shared.ViewModels.Components;

namespace Shared.ViewPopups.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComponentPopup : PopupPage
    {
        /// <summary>
        /// Lists what the item is made of; X closes the popup.
        /// </summary>
        public ComponentPopup(Item item)
        {
            InitializeComponent();
            BindingContext = new ComponentPopupViewModel(item);
        }
    }
}
