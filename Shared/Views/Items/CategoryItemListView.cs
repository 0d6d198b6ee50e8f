using System.Collections.Generic;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Ordering.Headers;
using Shared.Views.ItemSearch.ItemList;

namespace Shared.Views.Items
{
    /// <summary>
    /// The items of a category, added to the order as they are tapped.
    /// </summary>
    public class CategoryItemListView : ItemListView
    {
        public CategoryItemListView(Order order, Category category, ItemSetDisplay itemSetDisplay, List<ItemDetail> itemDetails, bool allowAdd, bool returnOnDone)
        {
            bind(new CategoryItemListViewModel(Navigation, order, category, itemSetDisplay, itemDetails, allowAdd, returnOnDone));
        }
    }
}
