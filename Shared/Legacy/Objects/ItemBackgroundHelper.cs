using Shared.Resources;
using Xamarin.Forms;

namespace Shared.Legacy.Objects
{
	/// <summary>
	/// Legacy helper object that gives Item objects a BackColor and Watermark based on a standard set of business logic.
	/// </summary>
    public class ItemBackgroundHelper
    {
		private Item item;
		private ItemDetail itemDetail;

		/// <summary>
		/// Creates a new ItemBackgroundHelper object.
		/// </summary>
		/// <param name="item">The Item object that will have a BackColor and Watermark calculated.</param>
        public ItemBackgroundHelper(Item item)
        {
			// Holds the Item so later reads see its current Qty, Order and flags. The detail is
			// read once here, so a later swap of ItemDetailSingle is not seen.
			this.item = item;
			itemDetail = item.ItemDetailSingle;
        }

		/// <summary>
		/// Determines what BackColor the Item should have, based on outlist business logic.
		/// </summary>
		/// <value>A Color</value>
		[SQLite.Ignore]
		[Newtonsoft.Json.JsonIgnore]
		public Color BackColor
		{
			get
			{
				if (itemDetail != null)
				{					
					// Check-in rows use their own colour set and never fall through to the
					// ordering colours. A check-in item with no matching branch ends up
					// transparent.
					if (item.Order != null && item.Order.EntryType == "checkin")
					{
						// A negative CheckInQty marks an item that was not on the list. The
						// property defaults to -1, so a detail with no "checkinqty" value also
						// shows as off-list.
						if (itemDetail.CheckInQty < 0)
						{
							return item.Order.CheckInOffListColor;
						}
						else if (item.Qty == itemDetail.DefaultQty)
						{
							return item.Order.CheckInUnscannedColor;
						}
						else if (item.Qty < itemDetail.CheckInQty)
						{
							return item.Order.CheckInIncompleteColor;
						}							
						else if (item.Qty == itemDetail.CheckInQty)
						{
							return item.Order.CheckInCompleteColor;
						}
						else if (item.Qty > itemDetail.CheckInQty)
						{
							return item.Order.CheckInExceededColor;
						}							
					}
					else
					{
						//If ItemDetail.Color is set, that always takes priority
						if (!string.IsNullOrEmpty(itemDetail.Color))
						{
							// The override string goes through the Xamarin.Forms colour converter,
							// so a value it cannot parse throws from this getter.
							return (Color)new ColorTypeConverter().ConvertFromInvariantString(itemDetail.Color); //Item Cell has its own Color
						}
						else if (!item.Orderable)
						{
							return new Color(0.55, 0.55, 0.55, 1); //Gray 1 - Canceled, Shipped or Not Warehouse Ready
						}
						else if ((item.Multiple) && (item.Order == null || !item.Order.SuppressAlerts))
						{
							return new Color(0.94, 0, 0, 1); //Red 1 - This product is a multiple of the Pack size... Only valid if NOT in a prebook because can happen
						}
						else if (itemDetail.HasSubstitute)
						{
							return new Color(0.94, 0.82, 0.15, 1); //Yellow 1 - This product has a true substitution available					
						}
						else if (itemDetail.ForceOutList.Count > 0)
						{
							var background = ResourceContainer.Get<Color>("colorBackgroundDark");
							// Keeps the theme's RGB and sets alpha to 0.4, so the row stays tinted
							// on light or dark themes.
							background = new Color(background.R, background.G, background.B, 0.4);
							return background;  //Gray BG - This product has a Reserve OR Prebooks
						}
					}
				}

				return new Color(0, 0, 0, 0); //Transparent is the default					
			}
		}

		/// <summary>
																				/// The background color to be shown on the "on hand" cell.
																				/// </summary>
																				/// <value>The on hand background color.</value>
		[SQLite.Ignore]
		[Newtonsoft.Json.JsonIgnore]
		public Color OnHandBackcolor
		{
			get
			{
				if (itemDetail != null && item.OverrideApplied) return Color.LightGray;

				return Color.White;
			}
		}

		/// <summary>
		/// Returns true if the Item should have a Watermark.
		/// </summary>
		/// <value><c>true</c> if has watermark; otherwise, <c>false</c>.</value>
		[SQLite.Ignore]
		[Newtonsoft.Json.JsonIgnore]
		public bool HasWatermark
		{
			get
			{
				// This evaluates the whole WatermarkText chain each time it is read.
				if (WatermarkText != "") return true;

				return false;
			}
		}

		/// <summary>
		/// Gets the text to be used in the Watermark.
		/// </summary>
		/// <value>A string</value>
		[SQLite.Ignore]
		[Newtonsoft.Json.JsonIgnore]
		public string WatermarkText
		{
			get
			{				
				// These check-in branches mirror BackColor in the same order, so text and colour
				// stay paired. Change both together.
				if (item.Order != null && item.Order.EntryType == "checkin" && itemDetail != null)
				{
					if (itemDetail.CheckInQty < 0)
					{
						return "OFF-LIST";
					}
					else if (item.Qty == itemDetail.DefaultQty)
					{
						return "SHIPPED";
					}
					else if (item.Qty < itemDetail.CheckInQty)
					{
						return "UNDER";
					}
					else if (item.Qty == itemDetail.CheckInQty)
					{
						return "RIGHT ON";
					}
					else if (item.Qty > itemDetail.CheckInQty)
					{
						return "OVER";
					}
				}
				
				// Outside check-in, QUEUED comes first, ahead of even the item's own watermark
				// override.
				if (item.Queued) return "QUEUED";

				//Watermark override from the ITEM table... This shouldn't be allowed for all business uses.. but needed for some.
				if (itemDetail != null && !string.IsNullOrEmpty(itemDetail.WatermarkText)) return itemDetail.WatermarkText;

				if (!item.Orderable) return "UNORDERABLE";
				// As in BackColor, an item without an order has no alerts suppressed.
				if ((item.Multiple) && (item.Order == null || !item.Order.SuppressAlerts)) return "MULTIPLE";
				if (item.HasSubstitute) return "SUBSTITUTE";
				if (itemDetail != null && itemDetail.ForceOutList.Count > 0) return "PREBOOK/RESERVE";
				if (item.Favorite) return "FAVORITE";


				return "";
			}
		}

		/// <summary>
		/// Determines what color of Watermark text Item should have, based on item state.
		/// </summary>
		/// <value>A Color.</value>
		[SQLite.Ignore]
		[Newtonsoft.Json.JsonIgnore]
		public Color WatermarkColor
		{
			get
			{				
                var res = Color.Black;
				var converter = new ColorTypeConverter();

				//Watermark override from the ITEM table... This shouldn't be allowed for all business uses.. but needed for some.
				if (itemDetail != null && !string.IsNullOrEmpty(itemDetail.WatermarkColor)) return (Color)converter.ConvertFromInvariantString(itemDetail.WatermarkColor);

				// Each case must spell a string WatermarkText returns exactly. The check-in texts
				// and any custom override text fall to the default.
				switch (WatermarkText)
				{
					case "QUEUED": //EXTRA - Indicates if the editing item is already in the Queue (which has not launch yet)
						res = (Color)converter.ConvertFromInvariantString("#55000000");
						break;
					case "UNORDERABLE": //EXTRA - The Product isn't warehouse ready to be packed and shipped
						res = (Color)converter.ConvertFromInvariantString("#55ffffff");
						break;
					case "FAVORITE":
						res = (Color)converter.ConvertFromInvariantString("#77e5db39");
						break;
					case "MULTIPLE":
						res = (Color)converter.ConvertFromInvariantString("#77ff0000");
						break;
					case "PREBOOK/RESERVE": //White 3 - Use white watermark because under gray background
						res = (Color)converter.ConvertFromInvariantString("#55ffffff");
						break;
					case "SUBSTITUTE":
						res = (Color)converter.ConvertFromInvariantString("#55000000");
						break;
					default:
						// Black at 0.35 alpha, used for the check-in texts, custom texts and the
						// empty text.
						res = Color.FromRgba(0, 0, 0, 0.35);
						break;
				}				
				return res;
			}
		}
    }
}
