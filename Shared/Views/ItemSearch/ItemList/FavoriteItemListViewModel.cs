/*
 * An item list titled "FAVORITES" whose only change to the base list is the text shown when there
 * is nothing to list.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Ordering.Headers;

namespace Shared.Views.ItemSearch.ItemList
{
    /// <summary>
    /// The customer's favourite items.
    /// </summary>
    public class FavoriteItemListViewModel : ItemListViewModel
    {
        public override string SecondaryHeaderDisplayString => "FAVORITES";

        public FavoriteItemListViewModel(INavigation navigation, Order order, ItemSetDisplay itemSetDisplay, List<ItemDetail> itemDetails) : base(navigation, order, itemSetDisplay, itemDetails)
        {
            // The base constructor has already treated null as an empty list, so both cases leave
            // Items empty and show the message.
            if (itemDetails == null || itemDetails.Count == 0)
            {
                NoResultsText = "No favorites yet.";
            }
        }
    }
}
