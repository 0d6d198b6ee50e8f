/*
 * One quantity tier for an item: a minimum quantity with either a flat Price or per-UOM costs and
 * savings. Price.Cost and Price.Savings read these tiers.
 */
using Newtonsoft.Json;
using Shared.Converters;
using System.Collections.Generic;

namespace Shared.Ordering.Elements.Auxiliary
{
    public class QuantityBreak
    {
        public QuantityBreak() { }

        /// <summary>
        /// Only Item, Qty and Price come from the row; per-UOM costs and savings stay 0, so the
        /// cost of a row-built break with zero Price falls back to the item's plain cost.
        /// </summary>
        public QuantityBreak(Dictionary<string, object> row)
        {
            Item = Change.ToString(row, "item");
            Qty = Change.ToInt32(row, "qty");
            Price = Change.ToFloat(row, "price");
        }

        [JsonIgnore]
        public string Item { get; set; }

        public int Qty { get; set; }  

        public float Price { get; set; }

        public float Cost1 { get; set; }

        public float Cost2 { get; set; }

        public float Cost3 { get; set; }

        public float Savings1 { get; set; }

        public float Savings2 { get; set; }

        public float Savings3 { get; set; }

        /// <summary>
        /// Formats with two decimals in the current culture, so a Price of 2.5 gives "$2.50".
        /// </summary>
        [JsonIgnore]
        public string FormattedPrice
        {
            get
            {
                return "$" + Price.ToString("F2");
            }
        }
    }
}
