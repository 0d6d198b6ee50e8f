/*
 * Binds the shared item list page to a FavoriteItemListViewModel built from the order, the display
 * settings and the items.
 */
using System.Collections.Generic;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Ordering.Headers;
using Shared.Views.ItemSearch.ItemList;

namespace Shared.Views.Items
{
    /// <summary>
    /// The customer's favourite items.
    /// </summary>
    public class FavoriteItemListView : ItemListView
    {
        public FavoriteItemListView(Order order, ItemSetDisplay itemSetDisplay, List<ItemDetail> itemDetails)
        {
            bind(new FavoriteItemListViewModel(Navigation, order, itemSetDisplay, itemDetails));
        }
    }
}
