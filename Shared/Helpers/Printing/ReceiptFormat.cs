using System.Collections.Generic;
using System.Linq;
using Shared.Ordering.Headers;
using Shared.Setup;

namespace Shared.Helpers.Printing
{
    /// <summary>
    /// An order's receipt as plain text lines of the paper's width: the client name, the order's
    /// id, date and type, the customer, one entry per line whose details allow receipt printing
    /// (quantity, unit, unit cost, line cost) and the totals. Only Name is kept in settings.xml.
    /// </summary>
    public class ReceiptFormat
    {
        private static Dictionary<string, int> widths = new Dictionary<string, int> { { "2 INCH RECEIPT", 32 }, { "3 INCH RECEIPT", 48 } };

        public static List<ReceiptFormat> All { get; } = widths.Keys.Select(x => new ReceiptFormat { Name = x }).ToList();

        public string Name { get; set; }

        /// <summary>
        /// A note, when given, is printed beneath the totals.
        /// </summary>
        public string Construct(Order order, object note)
        {
            var text = new PrintText(widths.TryGetValue(Name ?? "", out int width) ? width : 32);
            text.Centered(new SettingsReader(Settings.Instance).ClientName);
            text.Centered("RECEIPT");
            text.Line("");
            text.Line("ORDER", order.HumanRedableId);
            text.Line("DATE", order.Created.ToString("MM/dd/yyyy h:mm tt"));
            foreach (var type in order.Types)
            {
                text.Line("TYPE", type.Value);
            }
            foreach (var customer in order.Customers)
            {
                text.Line(customer.DisplayName);
                if (!string.IsNullOrEmpty(customer.Address)) { text.Line(customer.Address); }
                if (!string.IsNullOrEmpty(customer.City)) { text.Line(customer.Location); }
            }
            text.Rule();

            var items = order.All().Where(x => x.Details == null || x.Details.AllowReceiptPrint).ToList();
            float total = 0;
            foreach (var item in items)
            {
                var cost = item.Price.Cost;
                total += cost;
                string unit = "";
                if (item.Details != null)
                {
                    unit = item.UOM == 2 ? item.Details.UOM2 : item.UOM == 3 ? item.Details.UOM3 : item.Details.UOM1;
                }
                text.Line(item.Number + " " + item.Description);
                text.Line("  " + item.Qty + " " + unit + " @ " + (item.Qty == 0 ? 0 : cost / item.Qty).ToString("F2"), cost.ToString("F2"));
            }
            text.Rule();
            text.Line("ITEMS", items.Count.ToString());
            text.Line("QUANTITY", items.Sum(x => x.Qty).ToString());
            text.Line("TOTAL", total.ToString("F2"));
            if (note != null)
            {
                text.Line("");
                text.Line(note.ToString());
            }
            text.Line("");
            text.Line("");
            return text.ToString();
        }
    }
}
