using System.Collections.Generic;
using System.Linq;
using Shared.Ordering.Elements;

namespace Shared.Helpers.Printing
{
    /// <summary>
    /// A shelf tag for the label printer: item number, description, pack and size, the retail price
    /// of each unit of measure, the UPC and the item's print fields, as plain text lines of the
    /// label's width. Only Name is kept in settings.xml.
    /// </summary>
    public class LabelFormat
    {
        private static Dictionary<string, int> widths = new Dictionary<string, int> { { "2 INCH LABEL", 32 }, { "3 INCH LABEL", 48 } };

        public static List<LabelFormat> All { get; } = widths.Keys.Select(x => new LabelFormat { Name = x }).ToList();

        public string Name { get; set; }

        public string Construct(Item item)
        {
            var detail = item.Details;
            var text = new PrintText(widths.TryGetValue(Name ?? "", out int width) ? width : 32);
            text.Line(item.Number);
            text.Line(item.Description);
            if (detail == null) { return text.ToString(); }

            var packSize = (detail.Pack + " " + detail.Size).Trim();
            if (packSize.Length > 0) { text.Line(packSize); }

            var print = new PrintHelper(item);
            var srps = new[] { new[] { detail.UOM1, print.SRP1 }, new[] { detail.UOM2, print.SRP2 }, new[] { detail.UOM3, print.SRP3 } };
            foreach (var srp in srps.Where(x => !string.IsNullOrEmpty(x[0])))
            {
                text.Line(srp[0], "SRP " + srp[1]);
            }

            foreach (var field in new[] { detail.UPC1, detail.PrintField1, detail.PrintField2, detail.PrintField3, detail.PrintField4, detail.PrintField5 })
            {
                if (!string.IsNullOrEmpty(field)) { text.Line(field); }
            }
            return text.ToString();
        }
    }
}
