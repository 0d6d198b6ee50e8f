using System.Collections.Generic;
using System.Linq;
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Auxiliary;

namespace Shared.ViewModels.Ordering.Submodels
{
    /// <summary>
    /// The three quantity-break tiles of the detail page: the item's first three breaks, lowest
    /// quantity first, each shown as "qty @ price".
    /// </summary>
    public class QuantityBreakModel
    {
        private List<QuantityBreak> breaks;

        public QuantityBreakModel(Item item)
        {
            var list = item.Details?.QuantityBreakList ?? new List<QuantityBreak>();
            breaks = list.OrderBy(x => x.Qty).Take(3).ToList();
        }

        public bool HasQuantityBreaks => breaks.Count > 0;

        public bool QuantityBreak1IsVisible => breaks.Count > 0;
        public bool QuantityBreak2IsVisible => breaks.Count > 1;
        public bool QuantityBreak3IsVisible => breaks.Count > 2;

        public string QuantityBreak1Text => text(0);
        public string QuantityBreak2Text => text(1);
        public string QuantityBreak3Text => text(2);

        /// <summary>
        /// The quantity of the tile at index (0 to 2); 0 for a tile that shows no break.
        /// </summary>
        public int GetQuantity(int index)
        {
            return index >= 0 && index < breaks.Count ? breaks[index].Qty : 0;
        }

        private string text(int index)
        {
            return index < breaks.Count ? breaks[index].Qty + " @ " + breaks[index].FormattedPrice : "";
        }
    }
}
