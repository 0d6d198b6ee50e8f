/*
 * Offline item search. It first gathers the wanted item numbers from Filter.Items, the category's
 * categoryitems rows and, for the favourites category, the customers' favourites. It then walks
 * every items row, skipping rows not wanted or not matching the search text, attaches each kept
 * item's child rows and returns the items with the category's display settings. Every child table
 * is read again through Rows for each kept item.
 */
using System.Collections.Generic;
using System.Linq;
using AirServices.DTO.Requests;
using AirServices.DTO.Responses;
using Newtonsoft.Json.Linq;
using Shared.Ordering.Elements.Auxiliary;

namespace Shared.WebApi.Offline
{
    /// <summary>
    /// The items of the filter's last category and its listed numbers or UPCs (all items when the filter
    /// names neither), narrowed to those matching the search text, each with its options, option
    /// items, quantity breaks, images, components and the customers' prebooks, history and favourites.
    /// </summary>
    public class OfflineProcedureItems : OfflineProcedure<ItemRequest, ItemResponseRev>
    {
        protected override ItemResponseRev Run(ItemRequest request)
        {
            // Null when the filter or its categories list is empty. No row's category text equals
            // null, so only Filter.Items then supply numbers.
            string category = request.Filter?.Categories.LastOrDefault()?.ID;
            var numbers = new HashSet<string>(request.Filter?.Items ?? new List<string>());
            // A HashSet, so a number listed both in the filter and in categoryitems is kept once.
            numbers.UnionWith(Rows("categoryitems").Where(x => Text(x, "category") == category).Select(x => Text(x, "item")));
            // The favourites category holds the customers' favourite items.
            if (category == "M4.FAVORITES")
                numbers.UnionWith(Rows("favorites").Where(x => ForCustomers(x, request.Customers)).Select(x => Text(x, "item")));

            var details = new List<ItemDetail>();
            foreach (var row in Rows("items"))
            {
                var detail = new ItemDetail(row);
                // Filtering applies only when a category or numbers exist: a row stays if its
                // number or any non-empty UPC is wanted. E.g. numbers {"123"} keep an item whose
                // UPC2 is "123". A category with no categoryitems rows and no listed numbers keeps
                // nothing.
                if ((category != null || numbers.Count > 0) && !numbers.Contains(detail.Number) && !new[] { detail.UPC1, detail.UPC2, detail.UPC3, detail.UPC4 }.Any(x => !string.IsNullOrEmpty(x) && numbers.Contains(x)))
                    continue;
                // An empty search text keeps every item that passed the number check.
                if (!string.IsNullOrEmpty(request.Search) && !detail.MatchesSearchString(request.Search))
                    continue;
                // Child rows are matched on the item column against the item's Number, not its
                // UPCs.
                foreach (var child in Rows("options").Where(x => Text(x, "item") == detail.Number))
                    detail.AddChild(new Option(child), typeof(Option));
                foreach (var child in Rows("optionitems").Where(x => Text(x, "item") == detail.Number))
                    detail.AddChild(new OptionItem(child), typeof(OptionItem));
                // Largest quantity first: Price takes the first break that the quantity reaches.
                foreach (var child in Rows("quantitybreaks").Where(x => Text(x, "item") == detail.Number).Select(x => new QuantityBreak(x)).OrderByDescending(x => x.Qty))
                    detail.AddChild(child, typeof(QuantityBreak));
                foreach (var child in Rows("images").Where(x => Text(x, "item") == detail.Number))
                    detail.AddChild(new Image(child), typeof(Image));
                foreach (var child in Rows("components").Where(x => Text(x, "item") == detail.Number))
                    detail.AddChild(JObject.FromObject(child).ToObject<Component>(), typeof(Component));
                // Force-outs, history and favourites are limited to rows with no customer or one
                // of the requested customers.
                foreach (var child in Rows("forceouts").Where(x => Text(x, "item") == detail.Number && ForCustomers(x, request.Customers)))
                    detail.AddChild(JObject.FromObject(child).ToObject<ForceOut>(), typeof(ForceOut));
                foreach (var child in Rows("history").Where(x => Text(x, "item") == detail.Number && ForCustomers(x, request.Customers)))
                    detail.AddChild(new History(child), typeof(History));
                // Favourite is only ever set true here; items without a matching row keep their
                // default.
                if (Rows("favorites").Any(x => Text(x, "item") == detail.Number && ForCustomers(x, request.Customers)))
                    detail.Favorite = true;
                detail.SerializeChildren();
                details.Add(detail);
            }

            // Without a category, the display row with an empty category is used; if none is
            // found, a default ItemSetDisplay is returned.
            var display = Rows("itemsetdisplays").FirstOrDefault(x => Text(x, "category") == (category ?? ""));
            return new ItemResponseRev()
            {
                Status = 1,
                ItemSetDisplay = display == null ? new ItemSetDisplay() : new ItemSetDisplay(display),
                ItemDetails = details
            };
        }
    }
}
