using System.Collections.Generic;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Ordering.Headers;
using Shared.Views.ItemSearch.ItemList;

namespace Shared.Views.Items
{
    /// <summary>
    /// The items of a category while an order starts, with DONE.
    /// </summary>
    public class StartupItemListView : ItemListView
    {
        public StartupItemListView(global::Shared.Ordering.Auxiliary.Startup startup, Category category, Order order, ItemSetDisplay itemSetDisplay, List<ItemDetail> itemDetails)
        {
            bind(new StartupItemListViewModel(Navigation, startup, category, order, itemSetDisplay, itemDetails));
        }
    }
}
