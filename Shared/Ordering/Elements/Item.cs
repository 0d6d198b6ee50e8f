using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Shared.Data;
using Shared.Helpers.Printing;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Ordering.Headers;
using Shared.Serializers;
using SQLite;

namespace Shared.Ordering.Elements
{
    /// <summary>
    /// A line of an order: the code keyed or scanned, its quantities and the item details the
    /// lookup found. Lines are stored in their own table, linked to the order by ParentID; the
    /// chosen details are stored with the line as JSON text.
    /// </summary>
    public class Item : Record
    {
        public Item()
        {
        }

        public Item(Order order, string number)
        {
            Order = order;
            ParentID = order.ID;
            Number = number;
        }

        public int ParentID { get; set; }

        public string Number { get; set; }

        public string ListId { get; set; }

        /// <summary>
        /// How long the entry took to key or scan.
        /// </summary>
        public int InputMillis { get; set; }

        public int Qty { get; set; }

        /// <summary>
        /// The unit of measure, 1 to 3.
        /// </summary>
        public int UOM { get; set; }

        public bool Deleted { get; set; }

        public bool Printed { get; set; }

        /// <summary>
        /// The user changed a count of this line.
        /// </summary>
        public bool Touched { get; set; }

        /// <summary>
        /// Counts per unit; -1 marks a count never entered.
        /// </summary>
        public int UOM1OnHand { get; set; } = -1;

        public int UOM2OnHand { get; set; } = -1;

        public int QtyOnHand { get; set; }

        public int ParQty { get; set; }

        public int Percent { get; set; }

        /// <summary>
        /// The item this line replaced, when it is a substitute.
        /// </summary>
        public string OriginalItem { get; set; }

        public string OriginalDescription { get; set; }

        [Ignore, JsonIgnore]
        public Order Order { get; set; }

        /// <summary>
        /// The details of the item; null until the lookup found it.
        /// </summary>
        [Ignore]
        public ItemDetail Details { get; set; }

        /// <summary>
        /// Every match the lookup found; more than one asks the user to choose.
        /// </summary>
        [Ignore, JsonIgnore]
        public List<ItemDetail> ItemDetails { get; set; } = new List<ItemDetail>();

        [JsonIgnore]
        public string DetailsBlob
        {
            get { return Details == null ? null : JSON.Serialize(Details); }
            set { Details = string.IsNullOrEmpty(value) ? null : JSON.Deserialize<ItemDetail>(value); }
        }

        [Ignore]
        public List<string> SearchKeys { get; set; } = new List<string>();

        [JsonIgnore]
        public string SearchKeysBlob
        {
            get { return JSON.Serialize(SearchKeys); }
            set { SearchKeys = string.IsNullOrEmpty(value) ? new List<string>() : JSON.Deserialize<List<string>>(value); }
        }

        [Ignore, JsonIgnore]
        public string Description
        {
            get { return Details == null ? "" : Details.Description; }
        }

        /// <summary>
        /// Without details the line is treated as orderable.
        /// </summary>
        [Ignore, JsonIgnore]
        public bool Orderable
        {
            get { return Details == null || Details.IsOrderable; }
        }

        [Ignore, JsonIgnore]
        public Price Price
        {
            get { return new Price(this); }
        }

        [Ignore, JsonIgnore]
        public PrintHelper PrintHelper
        {
            get { return new PrintHelper(this); }
        }

        /// <summary>
        /// Codes entered for this line, so a later entry of the same code finds it.
        /// </summary>
        public void AddSearchKey(string value)
        {
            if (!SearchKeys.Contains(value))
            {
                SearchKeys.Add(value);
            }
        }

        public bool ContainsSearchKey(string value)
        {
            return Number == value || SearchKeys.Contains(value);
        }

        /// <summary>
        /// Takes the lookup's matches; the first becomes the line's details, whose number and
        /// default unit it takes. Qty is only raised to the default, so an entered quantity
        /// survives; options get their default values.
        /// </summary>
        public void Apply(List<ItemDetail> itemDetails)
        {
            ItemDetails = itemDetails;
            Details = itemDetails.FirstOrDefault();
            if (Details == null)
            {
                return;
            }
            Number = Details.Number;
            UOM = Details.DefaultUOM;
            if (Qty < Details.DefaultQty)
            {
                Qty = (int)Details.DefaultQty;
            }
            if (ParQty < 1 && Details.ParQty > 0)
            {
                ParQty = Details.ParQty;
            }
            foreach (Option option in Details.OptionList.FindAll(x => string.IsNullOrEmpty(x.Value) && !string.IsNullOrEmpty(x.DefaultValue)))
            {
                option.Value = option.DefaultValue;
            }
            OptionHelper.Reblob(this);
        }

        public void ApplyDetails(ItemDetail itemDetail)
        {
            Apply(new List<ItemDetail>() { itemDetail });
        }

        /// <summary>
        /// Counts in both units make the quantity on hand: the second unit plus the first divided
        /// by the details' ParDivisor, rounded; e.g. divisor 4, 3 and 6 give 3 + 2 = 5. Counts
        /// never entered count as 0.
        /// </summary>
        public void CalculateInventoryQuantity()
        {
            int divisor = Details == null ? 1 : Math.Max(1, Details.ParDivisor);
            int uom1 = Math.Max(0, UOM1OnHand);
            int uom2 = Math.Max(0, UOM2OnHand);
            QtyOnHand = uom2 + (int)Math.Round((double)uom1 / divisor, MidpointRounding.AwayFromZero);
        }
    }
}
