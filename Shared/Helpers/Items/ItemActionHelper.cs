using System;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using Shared.Controls.Buttons;
using Shared.General;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Elements;
using Shared.Ordering.Headers;
using Shared.Setup;
using Shared.ViewPopups.Components;
using Shared.ViewPopups.History;
using Shared.ViewPopups.Images;
using Shared.ViewPopups.Prebooks;
using Shared.Views.Items;
using Shared.WebApi;
using Shared.WebApi.Objects;

namespace Shared.Helpers.Items
{
    /// <summary>
    /// Opens what an item tile's action flag stands for: the item's history, its components, its
    /// prebooks, its images, or its substitute to add to the order.
    /// </summary>
    public class ItemActionHelper
    {
        /// <summary>
        /// onDone runs when the substitute list is done, so the order's list can show what was
        /// added. Flags without a page of their own do nothing.
        /// </summary>
        public async void ShowItems(INavigation navigation, Settings settings, Order order, Item item, TileFlagButtonModel model, Action onDone = null)
        {
            if (item?.Details == null || model == null)
            {
                return;
            }

            switch (model.Action)
            {
                case "history":
                    await PopupNavigation.PushAsync(new ItemHistoryPopup(item));
                    break;
                case "component":
                    await PopupNavigation.PushAsync(new ComponentPopup(item));
                    break;
                case "prebook":
                    await PopupNavigation.PushAsync(new PrebookPopup(item));
                    break;
                case "image":
                    await PopupNavigation.PushAsync(new ItemImagePopup(item));
                    break;
                case "substitute":
                    await LoadingPage.Show("retrieving substitute...");

                    var filter = new Filter();
                    filter.Items.Add(item.Details.Substitute);

                    var response = await new WebApiItem(settings).Search(settings.User, order, filter, "");

                    var view = new CategoryItemListView(order, new Category(item.Details.Substitute) { Description = "SUBSTITUTE" }, response.ItemSetDisplay, response.ItemDetails, true, true);
                    view.OnDone = (o) => onDone?.Invoke();

                    await navigation.PushAsync(view, false);
                    await LoadingPage.Hide();
                    break;
            }
        }
    }
}
