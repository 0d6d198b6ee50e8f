/*
 * Page for the items one entry matched. The constructor keeps its MultipleItemListViewModel in a
 * field of its own and binds it. That field lets OnCancelled and OnCompleted reach delegates the
 * base ItemListViewModel type does not expose.
 */
using System.Collections.Generic;
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Ordering.Headers;
using Shared.Views.ItemSearch.ItemList;
using static Shared.Delegates.Delegates;

namespace Shared.Views.Items
{
    /// <summary>
    /// The items one entry matched; the one tapped becomes the line's item.
    /// </summary>
    public class MultipleItemListView : ItemListView
    {
        /// <summary>
        /// The same object as the base viewModel after bind, typed so the cancel and complete
        /// delegates are reachable.
        /// </summary>
        private MultipleItemListViewModel multipleViewModel;

        public OnDoneDelegate OnCancelled
        {
            get { return multipleViewModel.OnCancelled; }
            set { multipleViewModel.OnCancelled = value; }
        }

        public OnDoneDelegate OnCompleted
        {
            get { return multipleViewModel.OnCompleted; }
            set { multipleViewModel.OnCompleted = value; }
        }

        public MultipleItemListView(Order order, Item item, List<ItemDetail> itemDetails)
        {
            multipleViewModel = new MultipleItemListViewModel(Navigation, order, item, itemDetails);
            bind(multipleViewModel);
        }
    }
}
