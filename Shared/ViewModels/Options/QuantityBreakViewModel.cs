/*
 * Lists the item's quantity breaks in ascending quantity order, or an empty list when the item has
 * no details or breaks. A tap on a row sets the item's quantity to that break's quantity,
 * undeletes and saves the item, and refreshes the tile's bound inputs. It then raises OnDone with
 * the chosen break and pops the page.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Auxiliary;
using Shared.ViewCellModels.Items;
using Shared.ViewModels.Base;
using static Shared.Delegates.Delegates;

namespace Shared.ViewModels.Options
{
    /// <summary>
    /// Every quantity break of the item as a row ("qty @ price"); tapping one orders that
    /// quantity and closes the page.
    /// </summary>
    public class QuantityBreakViewModel : BaseViewModel
    {
        private Item item;

        public class Row
        {
            public QuantityBreak QuantityBreak { get; set; }

            public string Description => QuantityBreak.Qty + " @ " + QuantityBreak.FormattedPrice;
        }

        public ItemViewCellModel ItemModel { get; private set; }

        public string Description => "Quantity Breaks";

        public List<Row> Items { get; private set; }

        public TapCommand OptionItemTapped { get; set; }

        public OnDoneDelegate OnDone { get; set; }

        public QuantityBreakViewModel(INavigation navigation, Item item) : base(navigation)
        {
            this.item = item;

            ItemModel = new ItemViewDetailModel(item, (i, m) => { }) { AllowActionFlags = false };

            Items = (item.Details?.QuantityBreakList ?? new List<QuantityBreak>()).OrderBy(x => x.Qty).Select(x => new Row { QuantityBreak = x }).ToList();

            OptionItemTapped = new TapCommand(rowTapped, 500);
        }

        private void rowTapped(object obj)
        {
            if (obj is Row row)
            {
                // Deleted is cleared so that an item deleted earlier is saved as live again with
                // the chosen quantity.
                item.Deleted = false;
                item.Qty = row.QuantityBreak.Qty;
                item.Save(true);
                // Qty was changed on the item directly rather than through the tile model, so the
                // model is told to re-read its inputs.
                ItemModel.NotifyInputPropertiesChanged();
                OnDone?.Invoke(row.QuantityBreak);
                navigation.PopAsync(false);
            }
        }
    }
}
