// Stand-in for the supplier's server: how records the app sends change the data set.
using Newtonsoft.Json.Linq;
using Row = System.Collections.Generic.Dictionary<string, object>;

namespace Server
{
    public static class SentRecords
    {
        // A record is sent again whenever it changes; the last one sent for an ID counts.
        static Dictionary<int, Row> latest(DataTables data, string kind)
        {
            var records = new Dictionary<int, Row>();
            foreach (var row in data.Get("sent_" + kind))
                records[Convert.ToInt32(row["ID"])] = row;
            return records;
        }

        static bool flag(Row row, string key) => row != null && row.TryGetValue(key, out var v) && v is bool b && b;

        static string text(Row row, string key) => row != null && row.TryGetValue(key, out var v) && v != null ? v.ToString() : "";

        public static void Apply(DataTables data, string kind, JObject record)
        {
            if (kind == "favorite")
            {
                string customer = (string)record["Customer"], item = (string)record["Item"];
                data.Get("favorites").RemoveAll(x => text(x, "customer") == customer && text(x, "item") == item);
                if ((bool?)record["IsFavorite"] == true)
                    data.Get("favorites").Add(new Row() { ["customer"] = customer, ["item"] = item });
            }
            else if (kind == "ar" || kind == "payment")
            {
                // Payments of sent ARs lower the balance of the invoice they pay.
                var ars = latest(data, "ar");
                var payments = latest(data, "payment").Values.Where(x => !flag(x, "Deleted") && ars.TryGetValue(Convert.ToInt32(x["ParentID"]), out var ar) && flag(ar, "Sent") && !flag(ar, "Deleted")).ToList();
                foreach (var invoice in data.Get("arinvoices"))
                {
                    if (!invoice.ContainsKey("openbalance"))
                        invoice["openbalance"] = invoice["balance"];
                    double paid = payments.Where(x => text(x, "Number") == text(invoice, "number")).Sum(x => Convert.ToDouble(x["Paid"]));
                    invoice["balance"] = Convert.ToDouble(invoice["openbalance"]) - paid;
                }
                // A customer's Balance line is what its invoices still hold.
                foreach (var header in data.Get("arheaders").Where(x => text(x, "label") == "Balance"))
                    header["value"] = data.Get("arinvoices").Where(x => text(x, "customer") == text(header, "customer")).Sum(x => Convert.ToDouble(x["balance"])).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (kind == "order" || kind == "item")
            {
                // The items of sent orders become the customer's item history.
                var orders = latest(data, "order");
                var history = data.Get("history");
                history.RemoveAll(x => text(x, "source") == "sent");
                foreach (var item in latest(data, "item").Values)
                {
                    if (!orders.TryGetValue(Convert.ToInt32(item["ParentID"]), out var order) || !flag(order, "Sent") || flag(order, "Deleted") || flag(item, "Deleted") || Convert.ToInt32(item["Qty"]) <= 0)
                        continue;
                    var customer = JArray.FromObject(order["Customers"]).FirstOrDefault();
                    history.Add(new Row()
                    {
                        ["source"] = "sent",
                        ["item"] = text(item, "Number"),
                        ["customer"] = (string)customer?["Number"] ?? "",
                        ["invoice"] = text(order, "HumanRedableId"),
                        ["date"] = Convert.ToDateTime(order["SentOn"]).ToString("yyyy-MM-dd"),
                        ["qty"] = Convert.ToInt32(item["Qty"])
                    });
                }
            }
        }
    }
}
