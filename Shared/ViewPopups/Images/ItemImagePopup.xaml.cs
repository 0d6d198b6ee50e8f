using System;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Shared.Ordering.Elements;

namespace Shared.ViewPopups.Images
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemImagePopup : PopupPage
    {
        /// <summary>
        /// Shows the item's images one under the other; X closes the popup.
        /// </summary>
        public ItemImagePopup(Item item)
        {
            InitializeComponent();
            BindingContext = item.Details.ImageList;
        }

        private void closeClicked(object sender, EventArgs e)
        {
            PopupNavigation.PopAsync(false);
        }
    }
}
