/*
 * Holds one past order entry for an item, read from a row's invoice, date and quantity columns;
 * ItemDetail keeps a list of these in HistoryBlob.
 */
using System;
using Shared.Serializers;
using Shared.Converters;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Shared.ServiceInterfaces;
using Xamarin.Forms;

namespace Shared.Ordering.Elements.Auxiliary
{
    public class History
    { 
        public History()
        {
        }

        public History(Dictionary<String, object> row)
        {
            OrderInvoice = Change.ToString(row, "invoice");
            Date = Change.ToString(row, "date");
            Qty = Change.ToInt32(row, "qty");
        }

        public String OrderInvoice { get; set; }
        public String Date { get; set; }
        public Int32 Qty { get; set; }
        /// <summary>
        /// Not read from the row, so it stays null unless assigned.
        /// </summary>
        public String Text { get; set; }

    }
}
