using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SQLite;
using Shared.Serializers;
using Shared.ServiceInterfaces;
using Shared.Legacy.Structs;
using Shared.Ordering.Elements.Auxiliary;
using Image = Shared.Ordering.Elements.Auxiliary.Image;
using Xamarin.Forms;

namespace Shared.Legacy.Objects
{
	/// <summary>
	/// An object containing item additional properties (and the collection of sub-objects) needed for DELTA inventory management system and is only needed by legacy applications that contain the "{BASE}/ITEM/{{id}}" option area.
	/// </summary>
	public class ItemDetail
    {
		/// <summary>
		/// Creates a new empty ItemDetail object.
		/// </summary>
		public ItemDetail()
		{
		}

		/// <summary>
		/// Creates a new ItemDetail object from a raw data row.
		/// </summary>
		/// <param name="row">The data row.</param>
		public ItemDetail(Dictionary<string, object> row)
		{
			// Every field is read by its lowercase column name. The meaning of a missing key
			// depends on the Convert helpers.
			ItemLookupId = Convert.ToString(row, "itemid");
			Number = Convert.ToString(row, "item");
			Description = Convert.ToString(row, "description");
			DefaultUOM = Convert.ToInt32(row, "defaultuom");
			DefaultQty = Convert.ToDouble(row, "defaultqty");
			Substitute = Convert.ToString(row, "substitute");
			UOM1 = Convert.ToString(row, "uom1");
			UOM2 = Convert.ToString(row, "uom2");
			UOM3 = Convert.ToString(row, "uom3");
			UPC1 = Convert.ToString(row, "upc1");
			UPC2 = Convert.ToString(row, "upc2");
			UPC3 = Convert.ToString(row, "upc3");
			Pack = Convert.ToString(row, "pack");
			Size = Convert.ToString(row, "size");
			RetailCount1 = Convert.ToInt32(row, "retailcount1");
			RetailCount2 = Convert.ToInt32(row, "retailcount2");
			RetailCount3 = Convert.ToInt32(row, "retailcount3");
			MinimumQty1 = Convert.ToDouble(row, "minimumqty1");
			MinimumQty2 = Convert.ToDouble(row, "minimumqty2");
			MinimumQty3 = Convert.ToDouble(row, "minimumqty3");
			AllowedUOM1 = Convert.ToBool(row, "alloweduom1");
			AllowedUOM2 = Convert.ToBool(row, "alloweduom2");
			AllowedUOM3 = Convert.ToBool(row, "alloweduom3");
			SRP1 = Convert.ToFloat(row, "srp1");
			SRP2 = Convert.ToFloat(row, "srp2");
			SRP3 = Convert.ToFloat(row, "srp3");
			Cost1 = Convert.ToFloat(row, "cost1");
			Cost2 = Convert.ToFloat(row, "cost2");
			Cost3 = Convert.ToFloat(row, "cost3");
			ParQty = Convert.ToInt32(row, "parqty");
			ParDivisor = Convert.ToInt32(row, "pardivisor");
			TotalGroupId = Convert.ToString(row, "totalgroupid");
			TotalGroupDescription = Convert.ToString(row, "totalgroupdescription");
			GroupId = Convert.ToString(row, "groupid");
			GroupDescription = Convert.ToString(row, "groupdescription");
			Guaranteed = Convert.ToBool(row, "guaranteed");
			Favorite = Convert.ToBool(row, "favorite");
			IsOrderable = Convert.ToBool(row, "isorderable");
			PopUpDetail = Convert.ToBool(row, "popupdetail");
			Thumbnail = Convert.ToString(row, "thumbnail");
			WatermarkText = Convert.ToString(row, "watermarktext");
			WatermarkColor = Convert.ToString(row, "watermarkcolor");
			Color = Convert.ToString(row, "color");
			Audio = Convert.ToString(row, "audio");
			// If this overwrites the -1 default with 0, the item no longer counts as off-list
			// during check-in.
			CheckInQty = Convert.ToInt32(row, "checkinqty");
			CheckInFilter = Convert.ToString(row, "checkinfilter");
			PrintField1 = Convert.ToString(row, "printfield1");
			PrintField2 = Convert.ToString(row, "printfield2");
			PrintField3 = Convert.ToString(row, "printfield3");
			PrintField4 = Convert.ToString(row, "printfield4");
			PrintField5 = Convert.ToString(row, "printfield5");

			displayList = new List<Display>();
			// Any column whose name starts with "display" adds one entry. Its value and colour
			// come from "value" and "color" plus the same suffix; for "display3" that is "value3"
			// and "color3". The order follows the dictionary's key order.
			foreach (var key in row.Keys.Where(x => x.ToLower().StartsWith("display")).ToList())
			{
				var field = Convert.ToString(row, key);
				// The key is lowercased only for the test, so Substring(7) keeps the original
				// suffix, including any casing it has.
				var value = Convert.ToString(row, "value" + key.Substring(7));
				var color = Convert.ToString(row, "color" + key.Substring(7));
				var display = new Display(field, value, color);
				display.ItemDetail = this;
				displayList.Add(display);
			}
			// Display is stored in serialized form so the list survives in SQLite. The list is
			// also kept in memory so DisplayList does not have to deserialize it again.
			Display = Shared.Serializers.JSON.Serialize(displayList);
		}

		/// <summary>
		/// Gets or sets the generic identifier for an instance of the ItemDetail object (unused).  The actual item identifier is provided by the <see cref="Item"/> object.
		/// </summary>
		/// <value>The identifier.</value>
		[SQLite.PrimaryKey, SQLite.AutoIncrement]
		public long ID { get; set; }

		/// <summary>
		/// Gets or sets the foreign id of the Item that this Item Detail belongs to
		/// </summary>
		/// <value>The identifier.</value>
		[JsonIgnore]
		public long ItemId { get; set; }

		/// <summary>
		/// Gets or sets the associated ITEM identifier (not used).
		/// </summary>
		/// <value>The item identifier.</value>
		[SQLite.Ignore]
		public string ItemLookupId { get; set; } = "";

		/// <summary>
		/// Gets or sets the item number.
		/// </summary>
		/// <value>The number.</value>
		public string Number { get; set; }

		/// <summary>
		/// Gets or sets the item description.
		/// </summary>
		/// <value>The description.</value>
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets the associated substitute item number.
		/// </summary>
		/// <value>The substitute.</value>
		public string Substitute { get; set; } = "";

		/// <summary>
		/// Gets a value indicating if this item has a substitute
		/// </summary>
		/// <value><c>true</c> if this instance has substitute; otherwise, <c>false</c>.</value>
		[SQLite.Ignore]
		[Newtonsoft.Json.JsonIgnore]
		public bool HasSubstitute
		{
			get
			{
				return !String.IsNullOrEmpty(Substitute);
			}
		}

		/// <summary>
		/// Gets a value indicating if this item has components (items made up of multiple items)
		/// </summary>
		/// <value><c>true</c> if this instance has components; otherwise, <c>false</c>>.</value>
		[SQLite.Ignore]
		[Newtonsoft.Json.JsonIgnore]
		public bool HasComponents //Items that are actually made up of other items (completely different from options)
		{
			get
			{
				// ComponentList is null when Components is empty, which makes both of these checks
				// needed.
				if (ComponentList == null) return false;
				if (ComponentList.Count == 0) return false;
				return true;
			}
		}

		/// <summary>
		/// Gets or sets the default order UOM 1=UOM1, 2=UOM2 and 3=UOM3
		/// </summary>
		/// <value>The default uom.</value>
		public int DefaultUOM { get; set; }

		/// <summary>
		/// Gets or sets the quantity of the product in the default UOM  The actual qty orderable is provided by the <see cref="Item"/> object.
		/// </summary>
		/// <value>The default qty.</value>
		public double DefaultQty { get; set; }

		/// <summary>
		/// Gets the cost in this item's default UOM.
		/// </summary>
		/// <value>The default cost.</value>
		[SQLite.Ignore]
		[Newtonsoft.Json.JsonIgnore]
		public float DefaultCost
		{
			get
			{
				float cost = 0;

				// DefaultUOM counts from 1, but UOM(index) counts from 0. Any value other than 1–3
				// gives a cost of 0.
				switch (DefaultUOM)
				{
					case 1:							
					cost = Cost1;
					break;
					case 2:
					cost = Cost2;
					break;
					case 3:							
					cost = Cost3;
					break;
				}

				return cost;
			}
		}

		/// <summary>
		/// Gets or sets the UOM1 count.
		/// </summary>
		/// <value>The UOM1 count.</value>
		public int RetailCount1 { get; set; }

		/// <summary>
		/// Gets or sets the UOM2 count.
		/// </summary>
		/// <value>The UOM2 count.</value>
		public int RetailCount2 { get; set; }

		/// <summary>
		/// Gets or sets the UOM3 count.
		/// </summary>
		/// <value>The UOM3 count.</value>
		public int RetailCount3 { get; set; }

		/// <summary>
		/// Gets or sets the UOM1 minimum order quantity.
		/// </summary>
		/// <value>The UOM1 minimum order quantity.</value>
		public double MinimumQty1 { get; set; }

		/// <summary>
		/// Gets or sets the UOM2 minimum order quantity.
		/// </summary>
		/// <value>The UOM2 minimum order quantity.</value>
		public double MinimumQty2 { get; set; }

		/// <summary>
		/// Gets or sets the UOM3 minimum order quantity.
		/// </summary>
		/// <value>The UOM3 minimum order quantity.</value>
		public double MinimumQty3 { get; set; }

		/// <summary>
		/// Gets or sets the maximum order quantity
		/// </summary>
		/// <value>The maximum qty.</value>
		public double MaximumQty { get; set; }

		/// <summary>
		/// Gets or sets the PAR (determined minimum amount) maximum order quantity.
		/// </summary>
		/// <value>The maximum qty.</value>
		public int ParQty { get; set; } = -1;

		/// <summary>
		/// Gets or sets the PAR (determined minimum amount) divisor by which to divide the par count.
		/// </summary>
		/// <value>The par divisor.</value>
		public int ParDivisor { get; set; } = 1;

		/// <summary>
		/// Gets or sets the quantity check in quantity
		/// </summary>
		/// <value>The quantity check in quantity.</value>
		public int CheckInQty { get; set; } = -1;

		/// <summary>
		/// Gets or sets the quantity check in filter (not used)
		/// </summary>
		/// <value>The quantity check in filter.</value>
		public string CheckInFilter { get; set; } = "";

		/// <summary>
		/// Gets or sets a value indicating if the UOM1 is allowed for ordering.
		/// </summary>
		/// <value><c>true</c> if the item's UOM1 is allowed; otherwise, <c>false</c>.</value>
		public bool AllowedUOM1 { get; set; }

		/// <summary>
		/// Gets or sets a value indicating if the UOM2 is allowed for ordering.
		/// </summary>
		/// <value><c>true</c> if the item's UOM2 is allowed; otherwise, <c>false</c>.</value>
		public bool AllowedUOM2 { get; set; }

		/// <summary>
		/// Gets or sets a value indicating if the UOM3 is allowed for ordering.
		/// </summary>
		/// <value><c>true</c> if the item's UOM3 is allowed; otherwise, <c>false</c>.</value>
		public bool AllowedUOM3 { get; set; }

		/// <summary>
		/// Gets or sets the UOM1 price.
		/// </summary>
		/// <value>The price1.</value>
		public float SRP1 { get; set; }

		/// <summary>
		/// Gets or sets the UOM2 price.
		/// </summary>
		/// <value>The price2.</value>
		public float SRP2 { get; set; }

		/// <summary>
		/// Gets or sets the UOM3 price.
		/// </summary>
		/// <value>The price3.</value>
		public float SRP3 { get; set; }

		/// <summary>
		/// Gets or sets the UOM1 cost.  This value can be used to calculate Margin along with the SRP.
		/// </summary>
		/// <value>The cost1.</value>
		public float Cost1 { get; set; }

		/// <summary>
		/// Gets or sets the UOM2 cost.  This value can be used to calculate Margin along with the SRP.
		/// </summary>
		/// <value>The cost2.</value>
		public float Cost2 { get; set; }

		/// <summary>
		/// Gets or sets the UOM3 cost.  This value can be used to calculate Margin along with the SRP.
		/// </summary>
		/// <value>The cost3.</value>
		public float Cost3 { get; set; }

		/// <summary>
		/// Gets or sets the item group identifier.
		/// </summary>
		/// <value>The identifier of the group.</value>
		public string GroupId { get; set; } = "";

		/// <summary>
		/// Gets or sets the item group description.  This is a non-editorial value and should not be used for ordering or business logic.
		/// </summary>
		/// <value>The item group description.</value>
		public string GroupDescription { get; set; } = "";

		/// <summary>
		/// Gets or sets a value indicating if the item is guaranteed.  This value is not used in Delta, but may be useful for other business logic.
		/// </summary>
		/// <value><c>true</c> if if the item is guaranteed; otherwise, <c>false</c>.</value>
		public bool Guaranteed { get; set; }


		/// <summary>
		/// Gets or sets the total group identifier.  This groups a set of GROUPS into a Total Group.
		/// </summary>
		/// <value>The total group id.</value>
		public string TotalGroupId { get; set; } = "";

		/// <summary>
		/// Gets or sets the total group description.  This is a non-editorial value and should not be used for ordering or business logic.
		/// </summary>
		/// <value>The total group description.</value>
		public string TotalGroupDescription { get; set; } = "";

		/// <summary>
		/// Gets or sets the URL for the item's thumbnail image
		/// </summary>
		/// <value>The thumbnail.</value>
		public string Thumbnail { get; set; }

		/// <summary>
		/// Gets or sets the item orderable watermark display override (optional). If this value is not set, Delta determines the display from the warehouse ready orderable flag and other business conditions.  This does not change the actual un-orderable state of the item, but the Watermarktext allows the text to be over-ridden in the <see cref="item"/> table as a Legacy Delta override.  
		/// Generally, this should be set to 'UNORDERABLE' to override the generic 'This product has a True Substitution Available' watermark.  Additional values may be available such as ‘QUEUED’ or ‘SOLD OUT’, but this can differ based on the application configuration.
		/// </summary
		/// <value>The watermarktext.</value>
		public string WatermarkText { get; set; }

		/// <summary>
		/// Gets or sets the item orderable watermark display color override (optional). If this value is not set, Delta determines the display from the warehouse ready orderable flag and other business conditions. 
		/// </summary>
		/// <value>The watermarkcolor.</value>
		public string WatermarkColor { get; set; }

		/// <summary>
		/// Gets or sets the item background color override
		/// </summary>
		/// <value>The color.</value>
		public string Color { get; set; }

		/// <summary>
		/// Gets or sets the item audio announcement (unused)
		/// </summary>
		/// <value>The audio.</value>
		public string Audio { get; set; }

		/// <summary>
		/// Gets a value indicating if the item has thumbnail.
		/// </summary>
		/// <value><c>true</c> if this instance has thumbnail; otherwise, <c>false</c>.</value>
		[SQLite.Ignore]
		[Newtonsoft.Json.JsonIgnore]
		public bool ThumbnailExists
		{
			get
			{
				if (string.IsNullOrEmpty(Thumbnail)) return false;

				return true;
			}
		}

		/// <summary>
		/// Gets a local or remote URI link for the thumbnail
		/// </summary>
		/// <value>The thumbnail link.</value>
		[SQLite.Ignore]
		[Newtonsoft.Json.JsonIgnore]
		public string ThumbnailLink
		{
			get
			{
				if (string.IsNullOrEmpty(Thumbnail)) return null;

				if (Thumbnail.Contains("{local}"))
				{
					// "{local}" is replaced with the device file-system path from the IFileSystem
					// dependency service, so that service must be registered.
					return Thumbnail.Replace("{local}", DependencyService.Get<IFileSystem>().Path);
				}
				else
				{
					return Thumbnail;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating if the item has detail images.
		/// </summary>
		/// <value><c>true</c> if images exist; otherwise, <c>false</c>.</value>
		[SQLite.Ignore]
		[Newtonsoft.Json.JsonIgnore]
		public bool ImageExists
		{
			get
			{
				// This tests the raw Images string and then ImageList. A non-empty string whose
				// JSON decodes to null still gives an empty list, not a null one.
				if (string.IsNullOrEmpty(Images)) return false;
				if (ImageList.Count == 0) return false;
				return true;
			}
		}

		/// <summary>
		/// Gets the file name of the first detail image, or an empty string if there are none.
		/// </summary>
		/// <value>The image link.</value>
		[SQLite.Ignore]
		[Newtonsoft.Json.JsonIgnore]
		public string ImageLink
		{
			get
			{
				if (string.IsNullOrEmpty(Images)) return "";
				if (ImageList.Count == 0) return "";
				return ImageList[0].FileName;
			}
		}

		/// <summary>
		/// Gets a value indicating if the item is a favorite.  (unused)
		/// </summary>
		/// <value><c>true</c> if favorite; otherwise, <c>false</c>.</value>
		public bool Favorite { get; set; }

		/// <summary>
		/// Gets a value indicating if the item is orderable.  (unused)
		/// </summary>
		/// <value><c>true</c> if orderable; otherwise, <c>false</c>.</value>
		public bool IsOrderable { get; set; }


		/// <summary>
		/// Gets a value indicating if the item popup is detail should be shown when an item is viewed.
		/// </summary>
		/// <value><c><c>true</c> to popup item detail; otherwise, <c>false</c>.</value>
		public bool PopUpDetail { get; set; }

		/// <summary>
		/// Gets or sets the PRINT  field1.  (unused)
		/// </summary>
		/// <value>The print field1.</value>
		public string PrintField1 { get; set; } = "";

		/// <summary>
		/// Gets or sets the PRINT field2.  (unused)
		/// </summary>
		/// <value>The print field2.</value>
		public string PrintField2 { get; set; } = "";

		/// <summary>
		/// Gets or sets the PRINT field 3.  (unused)
		/// </summary>
		/// <value>The print field3.</value>
		public string PrintField3 { get; set; } = "";

		/// <summary>
		/// Gets or sets the PRINT field 4.  (unused)
		/// </summary>
		/// <value>The print field4.</value>
		public string PrintField4 { get; set; } = "";

		/// <summary>
		/// Gets or sets the PRINT field 5.  (unused)
		/// </summary>
		/// <value>The print field5.</value>
		public string PrintField5 { get; set; } = "";

		/// <summary>
		/// Gets or sets the UOM1 UPC.
		/// </summary>
		/// <value>The UOM1 upc.</value>
		public string UPC1 { get; set; } = "";

		/// <summary>
		/// Gets or sets the UOM2 UPC.
		/// </summary>
		/// <value>The UOM2 upc.</value>
		public string UPC2 { get; set; } = "";

		/// <summary>
		/// Gets or sets the UOM3 UPC.
		/// </summary>
		/// <value>The UOM3 upc.</value>
		public string UPC3 { get; set; } = "";

		/// <summary>
		/// Gets or sets the name for the UOM1.
		/// </summary>
		/// <value>The uom1.</value>
		public string UOM1 { get; set; } = "";

		/// <summary>
		/// Gets or sets the name for the UOM2.
		/// </summary>
		/// <value>The uom2.</value>
		public string UOM2 { get; set; } = "";

		/// <summary>
		/// Gets or sets the name for the UOM3.
		/// </summary>
		/// <value>The uom3.</value>
		public string UOM3 { get; set; } = "";

		/// <summary>
		/// Gets or sets the pack designation.  (UOM Retail Count also provides pack size)
		/// </summary>
		/// <value>The pack.</value>
		public string Pack { get; set; } = "";

		/// <summary>
		/// Gets or sets the size designation. 
		/// </summary>
		/// <value>The size.</value>
		public string Size { get; set; } = "";

		/// <summary>
		/// Gets raw serialized force outs.
		/// </summary>
		/// <value>The force outs.</value>
		public string ForceOuts { get; set; }
        
		/// <summary>
		/// Gets raw serialized quantity breaks.
		/// </summary>
		/// <value>The quantity breaks.</value>
		public string QuantityBreaks { get; set; }

		/// <summary>
		/// Gets raw serialized item history records.
		/// </summary>
		/// <value>The histories.</value>
		public string History { get; set; }

		/// <summary>
		/// Gets raw serialized components.
		/// </summary>
		/// <value>The components.</value>
		public string Components { get; set; }

		/// <summary>
		/// Gets raw serialized item options.
		/// </summary>
		/// <value>The options.</value>
		public string Options { get; set; }

		/// <summary>
		/// Gets raw serialized display preferences for the item.
		/// </summary>
		/// <value>The display value.</value>
		public string Display { get; set; }

		/// <summary>
		/// Gets raw serialized detail images.
		/// </summary>
		/// <value>The images.</value>
		public string Images { get; set; }

		/// <summary>
		/// Gets raw serialized complements.
		/// </summary>
		/// <value>The complement.</value>
		public string Complement { get; set; }

		List<ForceOut> forceOutList;
		/// <summary>
		/// Gets or sets the list of Force Outs for this ItemDetail, which will be deserialized from the string property ForceOuts when used by clients.
		/// </summary>
		/// <value>The force out list.</value>
		[Ignore]
		public List<ForceOut> ForceOutList
		{
			get
			{
				// The list is deserialized once and cached. Changing ForceOuts after the first
				// read has no effect until the field is reset. An empty ForceOuts string leaves
				// the list null.
				if (forceOutList == null && !String.IsNullOrEmpty(ForceOuts))
				{
					forceOutList = Shared.Serializers.JSON.Deserialize<List<ForceOut>>(ForceOuts);
					// A JSON "null" becomes an empty list, so a non-empty string never yields
					// null.
					if (forceOutList == null) forceOutList = new List<ForceOut>();
				}
				return forceOutList;
			}
		}

		List<QuantityBreak> quantityBreakList;
		/// <summary>
		/// Gets or sets the list of Quantity Breaks for this ItemDetail, which will be deserialized from the string property QuantityBreaks when used by clients.
		/// </summary>
		/// <value>The quantity break list.</value>
		[Ignore]
		public List<QuantityBreak> QuantityBreakList
		{
			get
			{
				if (quantityBreakList == null && !String.IsNullOrEmpty(QuantityBreaks))
				{
					quantityBreakList = Shared.Serializers.JSON.Deserialize<List<QuantityBreak>>(QuantityBreaks);
					if (quantityBreakList == null) quantityBreakList = new List<QuantityBreak>();
				}
				return quantityBreakList;
			}
		}

		List<History> historyList;
		/// <summary>
		/// Gets or sets the list of History Item records for this ItemDetail, which will be deserialized from the string property History when used by clients.
		/// </summary>
		/// <value>The history list.</value>
		[Ignore]
		public List<History> HistoryList
		{
			get
			{
				if (historyList == null && !String.IsNullOrEmpty(History))
				{
					historyList = Shared.Serializers.JSON.Deserialize<List<History>>(History);
					if (historyList == null) historyList = new List<History>();
				}
				return historyList;
			}
		}

		List<Component> componentList;
		/// <summary>
		/// Gets or sets the list of Component items for this ItemDetail, which will be deserialized from the string property Components when used by clients.
		/// </summary>
		/// <value>The component list.</value>
		[Ignore]
		public List<Component> ComponentList
		{
			get
			{
				if (componentList == null && !String.IsNullOrEmpty(Components))
				{
					componentList = Shared.Serializers.JSON.Deserialize<List<Component>>(Components);
					if (componentList == null) componentList = new List<Component>();
				}
				return componentList;
			}
		}

		//This dictionary is a cache for faster OptionItem referencing by offline Option.OptionId which is used to quickly access the Option's List<OptionItem> when updated.
		private Dictionary<string, Option> optionLookup = new Dictionary<string, Option>();

		List<Option> optionList;
		/// <summary>
		/// Gets or sets the list of Option items for this ItemDetail, which will be deserialized from the string property Options when used by clients.
		/// </summary>
		/// <value>The option list.</value>
		[Ignore]
		public List<Option> OptionList
		{
			get
			{
				if (optionList == null && !String.IsNullOrEmpty(Options))
				{
					optionList = Shared.Serializers.JSON.Deserialize<List<Option>>(Options);
					// Each option gets a back-reference to this detail, so option code can reach
					// the item's fields.
					if (optionList != null)
					{
						foreach (var o in optionList)
						{
							o.ItemDetail = this;
						}
					}
					else
					{
						optionList = new List<Option>();
					}
				}
				return optionList;
			}
		}

		List<Display> displayList;
		/// <summary>
		/// Gets or sets the list of Display items for this ItemDetail, which will be deserialized from the string property Display when used by clients.
		/// </summary>
		/// <value>The display list.</value>
		[Ignore]
		public List<Display> DisplayList
		{
			get
			{
				if (displayList == null && !String.IsNullOrEmpty(Display))
				{
					// Unlike the other lists, there is no null fallback here. JSON that decodes to
					// null makes the foreach throw.
					displayList = Shared.Serializers.JSON.Deserialize<List<Display>>(Display);
					foreach (var d in displayList)
					{
						d.ItemDetail = this;
					}
				}
				return displayList;
			}
		}

		List<Image> imageList;
		/// <summary>
		/// Gets or sets the list of Image items for this ItemDetail, which will be deserialized from the string property Images when used by clients.
		/// </summary>
		/// <value>The image list.</value>
		[Ignore]
		public List<Image> ImageList
		{
			get
			{
				if (imageList == null && !String.IsNullOrEmpty(Images))
				{
					imageList = Shared.Serializers.JSON.Deserialize<List<Image>>(Images);
					if (imageList == null) imageList = new List<Image>();
				}
				return imageList;
			}
		}

		List<Complement> complementList;
		/// <summary>
		/// Gets or sets the list of Complement items for this ItemDetail, which will be deserialized from the string property Complement when used by clients.
		/// </summary>
		/// <value>The complement list.</value>
		[Ignore]
		public List<Complement> ComplementList
		{
			get
			{
				if (complementList == null && !String.IsNullOrEmpty(Complement))
				{
					complementList = Shared.Serializers.JSON.Deserialize<List<Complement>>(Complement);
					if (complementList == null) complementList = new List<Complement>();
				}
				return complementList;
			}
		}


		/// <summary>
		/// A reference to the Item that this Item Detail was loaded for, which will only be set when used by clients.
		/// </summary>
		/// <value>The item.</value>
		[Ignore]
		public Item Item { get; set; }
		/// <summary>
		/// The ListID that the Item is built off of (may not be needed)
		/// </summary>
		/// <value>The list.</value>
		[Ignore]
		public string ListId { get; set; }

		/// <summary>
		/// Provides a UOM detail object around the individual UOM fields.  When allowed is false, this UOM is not orderable.
		/// </summary>
		/// <returns>The OM.</returns>
		/// <param name="index">Index.</param>
		public UOMDetail UOM(int index)
		{
			// The index counts from 0, so 0 maps to UOM1. Any other index gives an empty detail
			// with Exists and Allowed false.
			var detail = new UOMDetail();

			string descr = "";
			int retail = 0;
			bool allowed = false;

			switch (index)
			{
				case 0:
					descr = UOM1;
					retail = RetailCount1;
					allowed = AllowedUOM1;
					break;
				case 1:
					descr = UOM2;
					retail = RetailCount2;
					allowed = AllowedUOM2;
					break;
				case 2:
					descr = UOM3;
					retail = RetailCount3;
					allowed = AllowedUOM3;
					break;								
			}
									
			detail.Description = descr;
			detail.RetailCount = retail;
			// A UOM exists only if it has a name, whatever its retail count.
			detail.Exists = !String.IsNullOrEmpty(descr);
			detail.Allowed = allowed;
											
			return detail;
		}

        public void AddChild(object obj, Type type)
		{
            // All seven lists are created before adding, so SerializeChildren writes "[]" and not
            // null for children that were never added. Any list that was still null is created
            // empty and does not load its JSON string.
            if (forceOutList == null) forceOutList = new List<ForceOut>();
            if (quantityBreakList == null) quantityBreakList = new List<QuantityBreak>();
			if (historyList == null) historyList = new List<History>();
			if (imageList == null) imageList = new List<Image>();
			if (optionList == null) optionList = new List<Option>();
			if (complementList == null) complementList = new List<Complement>();
			if (componentList == null) componentList = new List<Component>();
            

			if (type == typeof(ForceOut))
			{
				forceOutList.Add((ForceOut)obj);
			}
			else if (type == typeof(History))
			{
				historyList.Add((History)obj);
			}
			else if (type == typeof(QuantityBreak))
			{
				quantityBreakList.Add((QuantityBreak)obj);
			}
			else if (type == typeof(Image))
			{
				imageList.Add((Image)obj);
			}
			else if (type == typeof(Option))
			{
				var option = (Option)obj;
				option.ItemDetail = this;
                // Dictionary.Add throws on a duplicate OptionId. Options must therefore be added
                // before their OptionItems, each only once.
                optionLookup.Add(option.OptionId, option);
				optionList.Add(option);
			}
            else if (type == typeof(OptionItem))
            {
				Option option = null;
                var optionItem = (OptionItem)obj;
				// An OptionItem whose option has not been added yet is silently dropped.
				if (optionLookup.TryGetValue(optionItem.OptionOfflineId, out option))
				{
					option.OptionItems.Add(optionItem);
				}
            }
            else if (type == typeof(Complement))
            {
                complementList.Add((Complement)obj);
            }
            else if (type == typeof(Component))
            {
                componentList.Add((Component)obj);
            }
		}


		/// <summary>
		/// Display is not written here; the row constructor sets it. The cached lists become the
		/// stored strings.
		/// </summary>
		public void SerializeChildren()
		{
			ForceOuts = Shared.Serializers.JSON.Serialize(forceOutList);
			QuantityBreaks = Shared.Serializers.JSON.Serialize(quantityBreakList);
			History = Shared.Serializers.JSON.Serialize(historyList);
			Images = Shared.Serializers.JSON.Serialize(imageList);
			Options = Shared.Serializers.JSON.Serialize(optionList);
			Complement = Shared.Serializers.JSON.Serialize(complementList);
            Components = Shared.Serializers.JSON.Serialize(componentList);
		}

		public void NotifyDisplayChangeUnused()
		{
			foreach (var display in DisplayList)
			{
				display.NotifyPropertyChanged();
			}
		}

		public bool MatchesSearchString(string text)
		{
			// This throws if Number is null. The number and UPC checks are case-sensitive; only
			// the description check ignores case.
			if (Number.Contains(text)) return true;
			if (!String.IsNullOrEmpty(UPC1) && UPC1.Contains(text)) return true;
			if (!String.IsNullOrEmpty(UPC2) && UPC2.Contains(text)) return true;
			if (!String.IsNullOrEmpty(UPC3) && UPC3.Contains(text)) return true;
			if (!String.IsNullOrEmpty(Description) && Description.ToLower().Contains(text.ToLower())) return true;			
			
			return false;
		}

		/// <summary>
		/// Basic clone implementation for outlist item details
		/// </summary>
		/// <returns>A cloned object.</returns>
		public ItemDetail Clone(bool keepId = false)
		{
			// MemberwiseClone is shallow, so the clone shares every cached list except the two
			// cleared below, and gets its own option lookup. Its Options, Display and
			// back-references are those of the original.
			var clone = this.MemberwiseClone() as ItemDetail;

			if(!keepId)
				clone.ID = -1; //Clear PrimaryKey

			// Clearing these makes the clone deserialize its own Display and Option objects, whose
			// ItemDetail then points at the clone. This only holds if the Display and Options
			// strings are set.
			clone.displayList = null; //Force re-build Display List
			clone.optionList = null; //Force re-build OptionList
			clone.optionLookup = new Dictionary<string, Option>();

		    return clone;
	    }
    }
}
