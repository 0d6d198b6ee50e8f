using Shared.Ordering.Headers;
using Shared.Views.ItemSearch.ItemList;

namespace Shared.Views.Items
{
    /// <summary>
    /// Finds items by text and adds the ones tapped.
    /// </summary>
    public class SearchItemListView : ItemListView
    {
        public SearchItemListView(Order order)
        {
            bind(new SearchItemListViewModel(Navigation, order));
        }
    }
}
