using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Shared.Legacy.Objects
{
    /// <summary>
    /// The legacy order a legacy item belongs to, with what the item and its helpers read of it.
    /// </summary>
    public class Order
    {
        public List<Item> Items { get; } = new List<Item>();

        /// <summary>
        /// "checkin" while checking in a delivery.
        /// </summary>
        public string EntryType { get; set; } = "";

        public bool SuppressAlerts { get; set; }

        public bool ReadOnly { get; set; }

        public bool AllowFavorites { get; set; }

        public string CustomerNumberString { get; set; } = "";

        public List<Ordering.Auxiliary.Type> OrderTypes { get; set; } = new List<Ordering.Auxiliary.Type>();

        public string OrderTypeString
        {
            get { return string.Join(", ", OrderTypes.Select(x => x.Description)); }
        }

        public Color CheckInOffListColor { get; set; }

        public Color CheckInUnscannedColor { get; set; }

        public Color CheckInIncompleteColor { get; set; }

        public Color CheckInCompleteColor { get; set; }

        public Color CheckInExceededColor { get; set; }
    }
}
