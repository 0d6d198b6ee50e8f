/*
 * Browse-only category page: the shared item list page bound to a
 * ReadOnlyCategoryItemListViewModel built from the order, category, display settings and items.
 */
using System.Collections.Generic;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Ordering.Headers;
using Shared.Views.ItemSearch.ItemList;

namespace Shared.Views.Items
{
    /// <summary>
    /// The items of a category, for browsing only.
    /// </summary>
    public class ReadOnlyCategoryItemListView : ItemListView
    {
        public ReadOnlyCategoryItemListView(Order order, Category category, ItemSetDisplay itemSetDisplay, List<ItemDetail> itemDetails)
        {
            bind(new ReadOnlyCategoryItemListViewModel(Navigation, order, category, itemSetDisplay, itemDetails));
        }
    }
}
