/*
 * Computes an item tile's watermark word, its font colour and the tile background from the item,
 * its details and its order, recomputing on every read. Text picks a check-in status word when the
 * order is a check-in order, else walks a fixed priority list; Visible and FontColor both depend
 * on Text. BackColor follows a similar but separate priority list, so the word and the background
 * can come from different rules.
 */
using System.Linq;
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Enums;
using Shared.Ordering.Elements.Helpers;
using Shared.Resources;
using Xamarin.Forms;

namespace Shared.ViewCellModels.Items
{
    /// <summary>
    /// The background colour and the large faint word behind an item tile. On a check-in order
    /// they show the item's check-in status; otherwise the first that applies of queued, the
    /// item's own watermark, unorderable, multiple, substitute, prebook/reserve and favourite.
    /// </summary>
    public class ItemWatermarkModel
    {
        private Item item;

        public ItemWatermarkModel(Item item)
        {
            this.item = item;
        }

        /// <summary>
        /// The order's "header type" parameter says "checkin".
        /// </summary>
        private bool isCheckIn => item.Order != null && item.Order.Parameters.Any(x => x.Key.ToLower() == "header type" && (x.Value ?? "").ToLower() == "checkin");

        public bool Visible => Text != "";

        public string Text
        {
            get
            {
                // Check-in is ignored until details are loaded, and a status not listed below
                // falls through to the ordinary rules.
                if (isCheckIn && item.Details != null)
                {
                    switch (new CheckInItemHelper().GetStatus(item))
                    {
                        case CheckInStatus.OFFLIST: return "OFF-LIST";
                        case CheckInStatus.SHIPPED: return "SHIPPED";
                        case CheckInStatus.UNDER: return "UNDER";
                        case CheckInStatus.RIGHTON: return "RIGHT ON";
                        case CheckInStatus.OVER: return "OVER";
                    }
                }

                var details = item.Details;

                if (details == null) return "QUEUED";
                if (!string.IsNullOrEmpty(details.WatermarkText)) return details.WatermarkText;
                if (!details.IsOrderable) return "UNORDERABLE";
                // More than one details record for the item outranks substitute, prebook and
                // favourite.
                if (item.ItemDetails.Count > 1) return "MULTIPLE";
                if (details.HasSubstitute) return "SUBSTITUTE";
                if (details.ForceOutList.Count > 0) return "PREBOOK/RESERVE";
                if (details.Favorite) return "FAVORITE";

                return "";
            }
        }

        public Color FontColor
        {
            get
            {
                // A colour set on the item's details overrides every text-based choice, including
                // the check-in words.
                if (item.Details != null && !string.IsNullOrEmpty(item.Details.WatermarkColor))
                {
                    return toColor(item.Details.WatermarkColor);
                }

                switch (Text)
                {
                    case "QUEUED":
                    case "SUBSTITUTE":
                        return toColor("#55000000");
                    case "UNORDERABLE":
                    case "PREBOOK/RESERVE":
                        return toColor("#55ffffff");
                    case "FAVORITE":
                        return toColor("#77e5db39");
                    case "MULTIPLE":
                        return toColor("#77ff0000");
                    // Check-in words, the item's own watermark text and the empty text all get
                    // this default.
                    default:
                        return Color.FromRgba(0, 0, 0, 0.35);
                }
            }
        }

        public Color BackColor
        {
            get
            {
                var details = item.Details;

                if (details == null)
                {
                    return Color.Transparent;
                }

                // Shipped and any other unlisted status leave the background transparent, and a
                // check-in order skips the remaining rules.
                if (isCheckIn)
                {
                    switch (new CheckInItemHelper().GetStatus(item))
                    {
                        case CheckInStatus.OFFLIST: return Color.FromHex("#9FC5E8");
                        case CheckInStatus.UNDER: return Color.FromHex("#F2D95C");
                        case CheckInStatus.RIGHTON: return Color.FromHex("#ADD950");
                        case CheckInStatus.OVER: return Color.FromHex("#F28B82");
                        default: return Color.Transparent;
                    }
                }

                // The item's own colour always comes first.
                if (!string.IsNullOrEmpty(details.Color)) return toColor(details.Color);
                if (!details.IsOrderable) return new Color(0.55, 0.55, 0.55, 1);
                if (item.ItemDetails.Count > 1) return new Color(0.94, 0, 0, 1);
                if (details.HasSubstitute) return new Color(0.94, 0.82, 0.15, 1);
                // The dark background resource keeps its colour channels but gets its alpha
                // replaced with 0.4.
                if (details.ForceOutList.Count > 0)
                {
                    var background = ResourceContainer.Get<Color>("colorBackgroundDark");
                    return new Color(background.R, background.G, background.B, 0.4);
                }

                // Favourite items get no background here, although Text gives them a word.
                return Color.Transparent;
            }
        }

        /// <summary>
        /// Parses colour strings through the Xamarin.Forms converter, so the details' colour and
        /// watermark colour strings must be in a form it accepts.
        /// </summary>
        private static Color toColor(string value)
        {
            return (Color)new ColorTypeConverter().ConvertFromInvariantString(value);
        }
    }
}
