using Shared.Ordering.Elements;

namespace Shared.Helpers.Printing
{
    /// <summary>
    /// What a shelf tag for an item may show, and whether one may be printed.
    /// </summary>
    public class PrintHelper
    {
        private Item item;

        public PrintHelper(Item item)
        {
            this.item = item;
        }

        /// <summary>
        /// Only a looked-up, undeleted item whose details allow tags gets one.
        /// </summary>
        public bool CanPrintTag()
        {
            return item != null && !item.Deleted && item.Details != null && item.Details.AllowTagPrint;
        }

        /// <summary>
        /// The retail price of each unit of measure as printed, e.g. "2.99"; empty without details.
        /// </summary>
        public string SRP1 => item?.Details == null ? "" : item.Details.SRP1.ToString("F2");

        public string SRP2 => item?.Details == null ? "" : item.Details.SRP2.ToString("F2");

        public string SRP3 => item?.Details == null ? "" : item.Details.SRP3.ToString("F2");
    }
}
