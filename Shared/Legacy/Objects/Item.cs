/*
 * Represents one line of an order that is stored as its own SQLite row and bound to Xamarin.Forms
 * views through INotifyPropertyChanged. The row keeps order-specific state: quantity, unit of
 * measure, on-hand counts, par override and sync timestamps. Catalog data comes from the first
 * entry of an attached ItemDetail list, read through ItemDetailSingle; most derived properties
 * fall back to neutral values when no detail is attached. Details are attached by Apply or by the
 * ItemDetail constructor, which link them back to this item, copy the number, unit and default
 * quantity, and seed option results once. Setters also raise notifications for the computed
 * properties that depend on them, and Favorite is looked up lazily in the local database and saved
 * back on change.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Shared.Legacy.Data;
using Shared.Data;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Ordering.Favorites;
using System;
using System.ComponentModel;
using Newtonsoft.Json;

using SQLite;

namespace Shared.Legacy.Objects
{
	/// <summary>
	///  Instance of the Item Class.  This is the same information as an normal Item object from the database,
	///  but the order number, quantity and unit of measure are added and it is saved alone in the database as
	///  an order.
	/// </summary>
	public class Item : INotifyPropertyChanged
	{
		private double qty;
		private bool overrideApplied;
		private int uom;
		private bool deleted;
		private List<ItemDetail> itemDetails;
		/// <summary>
		/// Null means the favorite status has not been looked up yet; the Favorite getter fills it
		/// on first read and keeps it afterwards.
		/// </summary>
		private bool? favorite;
		/// <summary>
		/// Holds the database favorite record found by the getter or created by the setter, so a
		/// later toggle updates that same object.
		/// </summary>
		private Favorite localFavorite;
		private ItemDisplayHelper itemDisplayHelper;
		private ItemBackgroundHelper itemBackgroundHelper;
		/// <summary>
		/// Stays -1 until a database insert assigns the key; OnOrderFlag treats ID &gt; 0 as
		/// meaning the item has been saved to a cart.
		/// </summary>
		public long id = -1;
		/// <summary>
		/// These counts and the par override start at -1 to mean "nothing entered". The numeric
		/// getters report such values as 0, while the *String getters report "", so the UI can tell
		/// "not counted" apart from a count of zero.
		/// </summary>
		private double uom2OnHand = -1;
		private double uom1OnHand = -1;
		private double qtyOnHand = -1;
		private double qtyParOverride = -1;

		#region Constructor(s)
		/// <summary>
		///     Constructs a new Item instance.
		/// </summary>
		public Item()
		{
			// Starts with an empty list so ItemDetailSingle can read Count before any details are
			// applied.
			itemDetails = new List<ItemDetail>();
		}

		/// <summary>
		/// Puts the new item at the front of the order's Items list, so the order and its Items
		/// list must already exist.
		/// </summary>
		public Item(Order order)
			: this()
		{
			Order = order;
			Created = DateTime.Now;
			Order.Items.Insert (0, this);
		}

		/// <summary>
		/// Copies the catalog defaults and links the detail back to this item.
		/// applyDefaultItemOptions has to run after the Add, because it reads ItemDetailSingle,
		/// which is null while the list is empty.
		/// </summary>
		public Item(ItemDetail itemDetail)
			: this()
		{
			Number = itemDetail.Number;
			Qty = itemDetail.DefaultQty;
			UOM = itemDetail.DefaultUOM;
			Created = DateTime.Now;
			itemDetail.Item = this;
			ItemDetails.Add(itemDetail);
			applyDefaultItemOptions();
		}
		#endregion

		#region Property Changed Events
		/// <summary>
		/// A null name follows the INotifyPropertyChanged convention that every property may have
		/// changed; ID, Deleted, Apply and the ItemDetails setter use it to refresh all bindings at
		/// once.
		/// </summary>
		private void notifyPropertyChanged(string propertyName = null)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Raises one event per name, in the order given.
		/// </summary>
		private void notifyPropertyChanged(params string[] propertyNames)
		{
			foreach (string name in propertyNames)
			{
				notifyPropertyChanged(name);
			}
		}

		/// <summary>
		/// Lets code outside the class raise a change notification for this item.
		/// </summary>
		public void NotifyPropertyChanged(string propertyName = null)
		{
			notifyPropertyChanged(propertyName);
		}

		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region Class Properties
		/// <summary>
		/// SQLite assigns the key on insert. The setter sends a null-name notification because
		/// OnOrderFlag and the displays that show it depend on the key.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public long ID 
		{ 
			get { return id; } 
			set
			{
				if (id != value)
				{
					id = value;
					notifyPropertyChanged();
				}
			}
		}
		public long OrderId { get; set; }
		public string InputValues { get; set; } = "";
		public string Number { get; set; }
		public string SubOriginalItem { get; set; } = "";
		public string SubOriginalDesc { get; set; } = "";
		/// <summary>
		/// Along with Qty, it notifies the two helper properties, so bindings that go through the
		/// helpers re-read them. The equality check suppresses events when the value is unchanged.
		/// </summary>
		public double Qty
		{
			get
			{
				return qty;
			}
			set
			{
				if (qty != value)
				{
					qty = value;
					notifyPropertyChanged("Qty");
					notifyPropertyChanged("ItemDisplayHelper");
					notifyPropertyChanged("ItemBackgroundHelper");
				}
			}
		}
		/// <summary>
		/// Only ItemDisplayHelper is notified here; bindings to OverrideApplied itself are not told
		/// of the change.
		/// </summary>
		public bool OverrideApplied
		{
			get
			{
				return overrideApplied;
			}
			set
			{
				if (overrideApplied != value)
				{
					overrideApplied = value;
					notifyPropertyChanged("ItemDisplayHelper");
				}
			}
		}


		/// <summary>
		/// Reads the raw field, so an unset value of -1 shows as "" while an entered 0 shows as
		/// "0".
		/// </summary>
		[JsonIgnore, Ignore]
		public string UOM2OnHandString
		{
			get
			{
				if (uom2OnHand > -1)
				{
					return uom2OnHand.ToString();
				}
				return "";
			}
		}

		/// <summary>
		/// Negative values, including the -1 "unset" marker, read as 0. The setter compares against
		/// the raw field, so setting 0 on an unset item still counts as a change and notifies.
		/// </summary>
		public double UOM2OnHand 
		{ 
			get 
			{
				if (uom2OnHand < 0)
				{
					return 0;
				}
				return uom2OnHand; 
			}
			set 
			{
				if (uom2OnHand != value)
				{
					uom2OnHand = value;
					notifyPropertyChanged("UOM2OnHand");
					notifyPropertyChanged("UOM2OnHandString");
				}
			}
		}

		[JsonIgnore, Ignore]
		public string UOM1OnHandString
		{
			get
			{
				if (uom1OnHand > -1)
				{
					return uom1OnHand.ToString();
				}
				return "";
			}
		}
		/// <summary>
		/// The setter also notifies UOM1FractionString, which is derived from this count.
		/// </summary>
		public double UOM1OnHand 
		{ 
			get 
			{
				if (uom1OnHand < 0)
				{
					return 0;
				}
				return uom1OnHand; 
			}
			set 
			{
				if (uom1OnHand != value)
				{
					uom1OnHand = value;
					notifyPropertyChanged("UOM1OnHand");
					notifyPropertyChanged("UOM1OnHandString");
					notifyPropertyChanged("UOM1FractionString");
				}
			}
		}

		/// <summary>
		/// Shows the UOM1 count as whole units plus a fraction of the detail's ParDivisor, which is
		/// forced to at least 1. With divisor 4: 8 gives "2", 10 gives "2 2/4" and 3 gives "3/4".
		/// The remainder uses the truncated count and the fraction is not reduced, so 2/4 stays
		/// 2/4.
		/// </summary>
		[JsonIgnore, Ignore]
		public string UOM1FractionString
		{
			get
			{
				if (UOM1OnHand <= 0)
				{
					return "";
				}
				int divisor = 1;
				if (ItemDetailSingle != null)
				{
					divisor = ItemDetailSingle.ParDivisor;
				}
				if (divisor < 1)
				{
					divisor = 1;
				}
				int remainder = (int)UOM1OnHand % divisor;
				if (remainder == 0)
				{
					return (UOM1OnHand / divisor).ToString();
				}
				else if ((UOM1OnHand / divisor) >= 1)
				{
					return ((int)(UOM1OnHand/ divisor)).ToString() + " " + remainder.ToString() + "/" + divisor.ToString();
				}
				return remainder.ToString() + "/" + divisor.ToString();
			}
		}

		/// <summary>
		/// Sets QtyOnHand to UOM2OnHand + round(UOM1OnHand / divisor), rounding halves away from
		/// zero. For example, with divisor 4, UOM2 3 and UOM1 10, 10/4 = 2.5 rounds to 3, giving 6.
		/// Unset counts add 0. The on-hand setters do not call this, so callers must call it after
		/// changing either count.
		/// </summary>
		public void RecalculateQuantities()
		{
			int divisor = 1;
			if (ItemDetailSingle != null)
			{
				divisor = ItemDetailSingle.ParDivisor;
			}
			if (divisor < 1)
			{
				divisor = 1;
			}
			double onhand = UOM2OnHand  + System.Math.Round(UOM1OnHand / divisor, MidpointRounding.AwayFromZero);
			QtyOnHand = onhand; 
		}

		public double QtyOnHand 
		{ 
			get 
			{
				if (qtyOnHand < 0)
				{
					return 0;
				}
				return qtyOnHand; 
			}
			set 
			{
				if (qtyOnHand != value)
				{
					qtyOnHand = value;
					notifyPropertyChanged("QtyOnHand");
					notifyPropertyChanged("QtyOnHandString");
				}
			}
		}
		/// <summary>
		/// Returns the raw value, which may be -1. The setter notifies ParQty and ParString because
		/// both are derived from the override.
		/// </summary>
		public double ParOverride
		{
			get
			{
				return qtyParOverride;
			}
			set
			{
				if (qtyParOverride != value)
				{
					qtyParOverride = value;
					notifyPropertyChanged("ParQty");
					notifyPropertyChanged("ParOverride");
					notifyPropertyChanged("ParString");
				}
			}
		}

		[JsonIgnore, Ignore]
		public string QtyOnHandString
		{
			get
			{
				if (qtyOnHand > -1)
				{
					return qtyOnHand.ToString();
				}
				return "";
			}
		}

		/// <summary>
		/// ParQty yields 0 rather than -1 when nothing is set, so this shows "0" in that case. An
		/// empty string appears only when the detail's own ParQty is -1 or below.
		/// </summary>
		[JsonIgnore, Ignore]
		public string ParString
		{
			get
			{
				if (ParQty > -1)
				{
					return ParQty.ToString();
				}
				return "";
			}
		}

		/// <summary>
		/// The override wins only when it is positive; 0 or -1 falls back to the catalog par, and
		/// then to 0. Setting this property writes ParOverride. It is left out of SQLite but still
		/// included in JSON.
		/// </summary>
		[Ignore]
		public double ParQty 
		{ 
			get
			{
				if (ParOverride > 0)
				{
					return ParOverride;
				}
				if (ItemDetailSingle != null)
				{
					return ItemDetailSingle.ParQty;
				}
				return 0;
			}
			set
			{
				if (ParOverride != value)
				{
					ParOverride = value;
				}
			}
		}

		/// <summary>
		/// Holds 1, 2 or 3 and selects the per-unit fields in SRP, Cost, RetailCount, MinimQuantity
		/// and the unit flag. The setter notifies even when the value is unchanged.
		/// </summary>
		public int UOM 
		{ 
			get
			{
				return uom;
			}
			set
			{
				uom = value;
				notifyPropertyChanged("UOM");
				notifyPropertyChanged("UnitFlagText");
				notifyPropertyChanged("UnitFlagColor");
				notifyPropertyChanged("ItemDisplayHelper");
			}
		}
		/// <summary>
		/// Marks the item as removed while keeping the row; OnOrderFlag returns false for a deleted
		/// item.
		/// </summary>
		public bool Deleted 
		{
			get
			{
				return deleted;
			}
			set
			{
				deleted = value;
				notifyPropertyChanged();
			}
		}
		public string ListId { get; set; }
		public int InputMillis { get; set; }
		public DateTime Created { get; set; }
		public DateTime Modified { get; set; }
		public DateTime Synced { get; set; }

		/// <summary>
		/// Assigns the list to the field directly, so the ItemDetails setter's logic is skipped and
		/// default options are applied explicitly below. Each Display is linked back to its detail.
		/// Qty is only raised to DefaultQty, never lowered: Qty 0 with default 1 becomes 1, and Qty
		/// 5 stays 5. The helpers are rebuilt so they read the new details, then a null-name
		/// notification refreshes every binding.
		/// </summary>
		public void Apply(List<ItemDetail> newItemDetails)
		{
			itemDetails = newItemDetails;

			foreach (ItemDetail itemDetail in itemDetails)
			{
				foreach (Display itemDisplay in itemDetail.DisplayList)
				{
					itemDisplay.ItemDetail = itemDetail;
				}
			}

			if (ItemDetailSingle != null)
			{
				ItemDetailSingle.Item = this;
				Number = ItemDetailSingle.Number;
				UOM = ItemDetailSingle.DefaultUOM;
				if (Qty < ItemDetailSingle.DefaultQty)
				{
					Qty = ItemDetailSingle.DefaultQty;
				}
				applyDefaultItemOptions();
			}
			itemDisplayHelper = new ItemDisplayHelper(this);
			itemBackgroundHelper = new ItemBackgroundHelper(this);
			notifyPropertyChanged();
		}

		/// <summary>
		/// Guards against adding default options twice. It has no [Ignore], so SQLite stores it
		/// with the row.
		/// </summary>
		bool optionDefaultsApplied = false;
		public bool OptionDefaultsApplied
		{
			get { return optionDefaultsApplied; }
			set { optionDefaultsApplied = value; }
		}

		/// <summary>
		/// Not stored by SQLite, but serialized to JSON.
		/// </summary>
		[Ignore]
		public List<OptionResult> OptionResults { get; set; } = new List<OptionResult>();

		/// <summary>
		/// Returns without setting the flag when no detail is attached, so a later call can still
		/// apply defaults once details arrive. Adds one result for each option that has a non-empty
		/// default value.
		/// </summary>
		private void applyDefaultItemOptions()
		{
			if (ItemDetailSingle == null)
			{
				return;
			}
			if (OptionDefaultsApplied)
			{
				return;
			}
			OptionDefaultsApplied = true;
			foreach (Option option in ItemDetailSingle.OptionList.FindAll(x => !string.IsNullOrEmpty(x.DefaultValue)))
			{
				OptionResult optionResult = new OptionResult(option);
				optionResult.Value = option.DefaultValue;
				OptionResults.Add(optionResult);
			}
		}
		
		/// <summary>
		/// The setter applies default options and notifies all bindings, but unlike Apply it does
		/// not relink details or rebuild the helpers.
		/// </summary>
		[Ignore, JsonIgnore]
		public List<ItemDetail> ItemDetails
		{
			get { return itemDetails; }
			set
			{
				if (itemDetails != value)
				{
					itemDetails = value;
					applyDefaultItemOptions();
					notifyPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gives the first detail, or null if there is none; nearly every catalog-derived property
		/// goes through this.
		/// </summary>
		[Ignore, JsonIgnore]
		public ItemDetail ItemDetailSingle
		{
			get
			{
				if (ItemDetails.Count > 0)
				{
					return ItemDetails[0];
				}
				else
				{
					return null;
				}
			}
		}
		/// <summary>
		/// Uses the stored Number when no detail is attached, for example after loading the row
		/// before Apply.
		/// </summary>
		[Ignore, JsonIgnore]
		public string ItemNumber
		{
			get
			{
				ItemDetail itemDetail = ItemDetailSingle;
				if (itemDetail != null)
				{
					return itemDetail.Number;
				}
				return Number;
			}
		}
		[Ignore, JsonIgnore]
		public string Description
		{
			get
			{
				ItemDetail itemDetail = ItemDetailSingle;
				if (itemDetail != null)
				{
					return itemDetail.Description;
				}
				return "";
			}
		}
		[Ignore, JsonIgnore]
		public string TotalGroupId
		{
			get
			{
				ItemDetail itemDetail = ItemDetailSingle;
				if (itemDetail != null)
				{
					return itemDetail.TotalGroupId;
				}
				return "";
			}
		}
		/// <summary>
		/// Returns false only in a check-in entry whose detail has a positive CheckInQty; in every
		/// other case the item can be deleted.
		/// </summary>
		[Ignore, JsonIgnore]
		public bool Deletable
		{
			get
			{
				if ((ItemDetailSingle != null) && (Order != null))
				{
					if (Order.EntryType == "checkin" && ItemDetailSingle.CheckInQty > 0)
					{
						return false;
					}
				}
				return true;
			}
		}
		/// <summary>
		/// Counts the allowed units from 0 to 3; returns 0 when no detail is attached.
		/// </summary>
		[Ignore, JsonIgnore]
		public int UOMsAllowed
		{
			get
			{
				int count = 0;
				if (ItemDetailSingle != null)
				{
					if (ItemDetailSingle.AllowedUOM1)
					{
						count++;
					}
					if (ItemDetailSingle.AllowedUOM2)
					{
						count++;
					}
					if (ItemDetailSingle.AllowedUOM3)
					{
						count++;
					}
				}
				return count;
			}
		}
		/// <summary>
		/// Multiplies the per-unit retail price by Qty. A UOM outside 1–3 gives 0.
		/// </summary>
		[Ignore, JsonIgnore]
		public float SRP
		{
			get
			{
				if (ItemDetailSingle == null)
				{
					return 0;
				}
				float srp = 0.0f;
				if (UOM == 1)
				{
					srp = ItemDetailSingle.SRP1;
				}
				else if (UOM == 2)
				{
					srp = ItemDetailSingle.SRP2;
				}
				else if (UOM == 3)
				{
					srp = ItemDetailSingle.SRP3;
				}
				return srp * (float)Qty;
			}
		}
		/// <summary>
		/// Defaults to 1 when no detail is attached or when UOM is outside 1–3.
		/// </summary>
		[Ignore, JsonIgnore]
		public int RetailCount
		{
			get
			{
				if (ItemDetailSingle == null)
				{
					return 1;
				}
				int count = 1;
				if (UOM == 1)
				{
					count = ItemDetailSingle.RetailCount1;
				}
				else if (UOM == 2)
				{
					count = ItemDetailSingle.RetailCount2;
				}
				else if (UOM == 3)
				{
					count = ItemDetailSingle.RetailCount3;
				}
				return count;
			}
		}
		[JsonIgnore]
		public float CostOverride { get; set; } = -1;//If the cost UOM is the same as UOM, then this is used as the cost for the item.
		/// <summary>
		/// The default of -1 matches no UOM from 1 to 3, so no override is used until one is set.
		/// </summary>
		[JsonIgnore]
		public int CostOverrideUOM { get; set; } = -1;
		/// <summary>
		/// Per-unit cost, in order of precedence: first a quantity-break price when breaks are
		/// shown, UOM is the default unit and a break's Qty equals Qty exactly; then CostOverride
		/// when its UOM matches; then Cost1–3. The result is multiplied by Qty, so a break at Qty
		/// 10, price 2.0, gives 20. A matching break priced 0 falls through, because 0 means "not
		/// found".
		/// </summary>
		[Ignore, JsonIgnore]
		public float Cost
		{
			get
			{
				if (ItemDetailSingle == null)
				{
					return 0;
				}
				float cost = 0.0f;
				if (ShowQuantityBreakFlag)
				{
					if (UOM == ItemDetailSingle.DefaultUOM)
					{
						if (ItemDetailSingle.QuantityBreakList != null)
						{
							QuantityBreak quantityBreak = ItemDetailSingle.QuantityBreakList.FirstOrDefault(x => x.Qty == Qty);
							if (quantityBreak != null)
							{
								cost = quantityBreak.Price;
							}
						}
					}
				}
				if (cost == 0)
				{
					if (CostOverrideUOM == UOM)
					{
						cost = CostOverride;
					}
					else if (UOM == 1)
					{
						cost = ItemDetailSingle.Cost1;
					}
					else if (UOM == 2)
					{
						cost = ItemDetailSingle.Cost2;
					}
					else if (UOM == 3)
					{
						cost = ItemDetailSingle.Cost3;
					}
				}
					
				return cost * (float)Qty;
			}
		}

		/// <summary>
		/// Works on line totals, since SRP and Cost are both already multiplied by Qty.
		/// </summary>
		[Ignore, JsonIgnore]
		public float Margin
		{
			get
			{
				return SRP - Cost;
			}
		}
		[Ignore, JsonIgnore]
		public bool CheckInStarted
		{
			get
			{
				if (Qty > 0)
				{
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// With CheckInQty 5: Qty 6 is over; Qty 3 is under; Qty 5 is both completed and exactly
		/// completed. Only this property requires a positive CheckInQty.
		/// </summary>
		[Ignore, JsonIgnore]
		public bool CheckInOver
		{
			get
			{
				if ((ItemDetailSingle != null) && (ItemDetailSingle.CheckInQty > 0))
				{
					if (Qty > ItemDetailSingle.CheckInQty)
					{
						return true;
					}
				}
				return false;
			}
		}
		[Ignore, JsonIgnore]
		public bool CheckInUnder
		{
			get
			{
				if ((ItemDetailSingle != null) && (Qty < ItemDetailSingle.CheckInQty))
				{
					return true;
				}
				return false;
			}
		}
		[Ignore, JsonIgnore]
		public bool CheckInShipped
		{
			get
			{
				if ((ItemDetailSingle != null) && (Qty == ItemDetailSingle.DefaultQty))
				{
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// A negative CheckInQty marks an item that was not on the shipment list. In that case any
		/// non-negative Qty counts as completed and never as under.
		/// </summary>
		[Ignore, JsonIgnore]
		public bool CheckInOfflist
		{
			get
			{
				if ((ItemDetailSingle != null) && (ItemDetailSingle.CheckInQty < 0))
				{
					return true;
				}
				return false;
			}
		}
		[Ignore, JsonIgnore]
		public bool CheckInCompleted
		{
			get
			{
				if ((ItemDetailSingle != null) && (Qty >= ItemDetailSingle.CheckInQty))
				{
					return true;
				}
				return false;
			}
		}
		[Ignore, JsonIgnore]
		public bool CheckInCompletedExact
		{
			get
			{
				if ((ItemDetailSingle != null) && (Qty == ItemDetailSingle.CheckInQty))
				{
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Minimum for the current unit; 0 without a detail or for a UOM outside 1–3.
		/// </summary>
		[Ignore, JsonIgnore]
		public double MinimQuantity
		{
			get
			{
				double min = 0;
				if (ItemDetailSingle != null)
				{
					switch (UOM)
					{
						case 1:
							min = ItemDetailSingle.MinimumQty1;
							break;
						case 2:
							min = ItemDetailSingle.MinimumQty2;
							break;
						case 3:
							min = ItemDetailSingle.MinimumQty3;
							break;
					}
				}
				return min;
			}
		}
		/// <summary>
		/// Uses 999 when no detail is attached or the detail's maximum is below 1.
		/// </summary>
		[Ignore, JsonIgnore]
		public double MaximumQuantity
		{
			get
			{
				double max = 999;
				if (ItemDetailSingle != null)
				{
					max = ItemDetailSingle.MaximumQty;
					if (max < 1)
					{
						max = 999;
					}
				}
				return max;
			}
		}
		[Ignore, JsonIgnore]
		public bool HasCustomAudio
		{
			get
			{
				if ((ItemDetailSingle != null) && (!string.IsNullOrEmpty(ItemDetailSingle.Audio)))
				{
					return true;
				}
				return false;
			}
		}
		[Ignore, JsonIgnore]
		public bool HasSubstitute
		{
			get
			{
				if ((ItemDetailSingle != null) && (ItemDetailSingle.HasSubstitute))
				{
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Order-level alert suppression overrides everything. More than one detail counts as
		/// missing requirements; otherwise it is true when a detail has a required option whose
		/// Value is empty. OptionResults are not consulted here.
		/// </summary>
		[Ignore, JsonIgnore]
		public bool MissingRequirements
		{
			get
			{
				if(Order != null)
				{
					if (Order.SuppressAlerts)
					{
						return false;
					}
				}
				if (ItemDetails != null)
				{
					if (ItemDetails.Count > 1)
					{
						return true;
					}
					return ItemDetails.Any(x => 
						x.Options != null
						&& x.OptionList != null
						&& x.OptionList.Any(o => o.Required
						&& string.IsNullOrEmpty(o.Value)));
				}
				return false;
			}
		}

		[Ignore, JsonIgnore]
		public bool ReadOnly
		{
			get
			{
				if (Order == null)
				{
					return false;
				}
				return Order.ReadOnly;
			}
		}

		[Ignore, JsonIgnore]
		public bool Editable
		{
			get { return !ReadOnly; }
		}

		/// <summary>
		/// True without a detail. It is not stored by SQLite but is still included in JSON.
		/// </summary>
		[Ignore]
		public bool Orderable
		{
			get
			{
				if (ItemDetailSingle == null)
				{
					return true;
				}
				return ItemDetailSingle.IsOrderable;
			}
		}

		[Ignore]
		public bool CanSetQuantity
		{
			get
			{
				if ((Orderable == false) || HasSubstitute)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// True while no catalog detail has been attached.
		/// </summary>
		[Ignore, JsonIgnore]
		public bool Queued
		{
			get
			{
				if (ItemDetailSingle == null)
				{
					return true;
				}
				return false;
			}
		}
		[Ignore, JsonIgnore]
		public bool Multiple
		{
			get
			{
				if ((ItemDetails != null) && (ItemDetails.Count > 1))
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// The lookup runs once: false if the order disallows favorites, otherwise the local
		/// database record, otherwise the catalog flag. Once a detail is attached, Order must be
		/// set. The setter saves the record and notifies the background helper so the row can
		/// restyle.
		/// </summary>
		[Ignore, JsonIgnore]
		public bool Favorite
		{
			get
			{
				if (ItemDetailSingle == null)
				{
					return false;
				}

				if(!favorite.HasValue)
				{
					if(!Order.AllowFavorites)
					{
						favorite = false;
					}
					else
					{
						localFavorite = Database.Instance.FindFavorite(Order.CustomerNumberString, ItemNumber);
						if(localFavorite != null)
						{
							favorite = localFavorite.IsFavorite;
						}
						else
						{
							favorite = ItemDetailSingle.Favorite;
						}
					}
				}
				return (bool)favorite;
			}
			set
			{
				if (favorite != value)
				{
					favorite = value;
					if(localFavorite != null)
					{
						localFavorite.IsFavorite = value;
					}
					else
					{
						localFavorite = new Favorite();
						localFavorite.Customer = Order.CustomerNumberString;
						localFavorite.Item = ItemNumber;
						localFavorite.IsFavorite = value;
					}
					Database.Instance.Save(localFavorite, true);
					notifyPropertyChanged("Favorite");
					notifyPropertyChanged("ItemBackgroundHelper");
				}
			}
		}
		/// <summary>
		/// Created on first use; Apply replaces it with a new helper bound to the new details.
		/// </summary>
		[Ignore, JsonIgnore]
		public ItemDisplayHelper ItemDisplayHelper
		{
			get
			{
				if (itemDisplayHelper == null)
				{
					itemDisplayHelper = new ItemDisplayHelper(this);
				}
				return itemDisplayHelper;
			}
		}
		[Ignore, JsonIgnore]
		public ItemBackgroundHelper ItemBackgroundHelper
		{
			get
			{
				if (itemBackgroundHelper == null)
				{
					itemBackgroundHelper = new ItemBackgroundHelper(this);
				}
				return itemBackgroundHelper;
			}
		}
		#endregion

		#region Local Properties
		/// <summary>
		/// Neither stored nor serialized. Deletable, ReadOnly, MissingRequirements, OnOrderText and
		/// Favorite read it.
		/// </summary>
		[Ignore, JsonIgnore]
		public Order Order { get; set; }
		#endregion

		#region Display Helpers
		[Ignore, JsonIgnore]
		public bool IsInDetailView { get; set; }

		/// <summary>
		/// Equal timestamps count as needing sync, so a new item whose Modified and Synced both
		/// have the default value reports true.
		/// </summary>
		[Ignore, JsonIgnore]
		public bool RequiresSync
		{
			get
			{
				if (Modified.CompareTo(Synced) >= 0)
				{
					return true;
				}
				return false;
			}
		}

		[Ignore, JsonIgnore]
		public bool OnOrderFlag
		{
			get
			{
				if (ID > 0)//If the item is in a cart
				{
					//If the item has not been deleted
					if (Deleted == false)
					{
						return true;
					}
				}
				if (IsInDetailView)//If the item is the current one in a cart
				{
					//If the item has not been deleted
					if (Deleted == false)
					{
						return true;
					}
				}
				return false;
			}
		}
		/// <summary>
		/// For example, an order with types gives "ON " followed by OrderTypeString in upper case;
		/// otherwise the text is "ON ORDER".
		/// </summary>
		[Ignore, JsonIgnore]
		public string OnOrderText
		{
			get
			{
				if (Order != null)
				{
					if (Order.OrderTypes.Count > 0)
					{
						return "ON " + Order.OrderTypeString.ToUpper();
					}
				}
				return "ON ORDER";
			}
		}
		[Ignore, JsonIgnore]
		public bool ShowUnitFlag
		{
			get
			{
				if (ItemDetailSingle != null)
				{
					if (UOM > 0)
					{
						return true;
					}
				}
				return false;
			}
		}
		/// <summary>
		/// UOM is 1-based while the detail's UOM lookup takes a 0-based index, so UOM 2 reads entry
		/// 1.
		/// </summary>
		[Ignore, JsonIgnore]
		public string UnitFlagText
		{
			get
			{
				if (ItemDetailSingle != null)
				{
					if (UOM > 0)
					{
						return (ItemDetailSingle.UOM(UOM - 1).Description);
					}
				}
				return "";
			}
		}
		/// <summary>
		/// Falls back to colorUom1 when UOM is outside 1–3.
		/// </summary>
		[Ignore, JsonIgnore]
		public Color UnitFlagColor
		{
			get
			{ 
				
				Color unitFlagColor = Resources.ResourceContainer.Get<Color>("colorUom1");
				switch (UOM)
				{
					case 1:
						unitFlagColor = Resources.ResourceContainer.Get<Color>("colorUom1");
						break;
					case 2:
						unitFlagColor = Resources.ResourceContainer.Get<Color>("colorUom2");
						break;
					case 3:
						unitFlagColor = Resources.ResourceContainer.Get<Color>("colorUom3");
						break;
				}
				return unitFlagColor;
			}
		}
		[Ignore, JsonIgnore]
		public bool ShowGuaranteeFlag
		{
			get
			{
				if ((ItemDetailSingle != null) && (ItemDetailSingle.Guaranteed))
				{
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Also decides whether Cost may use quantity-break prices.
		/// </summary>
		[Ignore, JsonIgnore]
		public bool ShowQuantityBreakFlag
		{
			get
			{
				if ((ItemDetailSingle != null) && (!string.IsNullOrEmpty(ItemDetailSingle.QuantityBreaks)))
				{
					if (ItemDetailSingle.QuantityBreaks.Length > 4)
					{
						return true;
					}
				}
				return false;
			}
		}
		[Ignore, JsonIgnore]
		public bool ShowComplementFlag
		{
			get
			{
				if ((ItemDetailSingle != null) 
					&& (ItemDetailSingle.ComplementList != null)
					&& (ItemDetailSingle.ComplementList.Count > 0))
				{
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Same test as ShowSubFlag; an item counts as a substitute when it records the original
		/// item number.
		/// </summary>
		[Ignore, JsonIgnore]
		public bool WasSubstituted
		{
			get
			{
				if (string.IsNullOrEmpty(SubOriginalItem))
				{
					return false;
				}
				return true;
			}
		}
		[Ignore, JsonIgnore]
		public bool ShowSubFlag
		{
			get
			{
				if (string.IsNullOrEmpty(SubOriginalItem))
				{
					return false;
				}
				return true;
			}
		}
		[Ignore, JsonIgnore]
		public bool ShowComponentFlag
		{
			get
			{
				if ((ItemDetailSingle != null)
					&& (ItemDetailSingle.ComponentList != null)
					&& (ItemDetailSingle.ComponentList.Count > 0))
				{
					return true;
				}
				return false;
			}
		}
		[Ignore, JsonIgnore]
		public int ComponentCount
		{
			get
			{
				if ((ItemDetailSingle != null)
					&& (ItemDetailSingle.ComponentList != null))
				{
					return ItemDetailSingle.ComponentList.Count;
				}
				return 0;
			}
		}
		[Ignore, JsonIgnore]
		public bool HasHistory
		{
			get
			{
				if ((ItemDetailSingle != null)
					&& (ItemDetailSingle.HistoryList != null)
					&& (ItemDetailSingle.HistoryList.Count > 0))
				{
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Only the first history entry is shown, as the resource text followed by its quantity.
		/// </summary>
		[Ignore, JsonIgnore]
		public string HistoryFlagLine
		{
			get
			{
				if ((ItemDetailSingle != null)
					&& (ItemDetailSingle.HistoryList != null)
					&& (ItemDetailSingle.HistoryList.Count > 0))
				{
					return Resources.ResourceContainer.Get<string>("historyText") + " " + ItemDetailSingle.HistoryList[0].Qty.ToString();
				}
				return "";
			}
		}
		[Ignore, JsonIgnore]
		public int HistoryQty
		{
			get
			{
				if ((ItemDetailSingle != null)
					&& (ItemDetailSingle.HistoryList != null)
					&& (ItemDetailSingle.HistoryList.Count > 0))
				{
					return ItemDetailSingle.HistoryList[0].Qty;
				}
				return 0;
			}
		}
		[Ignore, JsonIgnore]
		public string HistoryDate
		{
			get
			{
				if ((ItemDetailSingle != null)
					&& (ItemDetailSingle.HistoryList != null)
					&& (ItemDetailSingle.HistoryList.Count > 0))
				{
					return ItemDetailSingle.HistoryList[0].Date;
				}
				return "";
			}
		}


		/// <summary>
		/// Prebook data comes from the detail's ForceOutList; the related properties below read its
		/// first entry.
		/// </summary>
		[Ignore, JsonIgnore]
		public bool HasPrebook
		{
			get
			{
				if ((ItemDetailSingle != null)
					&& (ItemDetailSingle.ForceOutList != null)
					&& (ItemDetailSingle.ForceOutList.Count > 0))
				{
					return true;
				}
				return false;
			}
		}
		[Ignore, JsonIgnore]
		public string PrebookFlagLine
		{
			get
			{
				if ((ItemDetailSingle != null)
					&& (ItemDetailSingle.ForceOutList != null)
					&& (ItemDetailSingle.ForceOutList.Count > 0))
				{
					return Resources.ResourceContainer.Get<string>("prebookText") + " " + ItemDetailSingle.ForceOutList[0].Qty.ToString();
				}
				return "";
			}
		}
		[Ignore, JsonIgnore]
		public int PrebookQty
		{
			get
			{
				if ((ItemDetailSingle != null)
					&& (ItemDetailSingle.ForceOutList != null)
					&& (ItemDetailSingle.ForceOutList.Count > 0))
				{
					return ItemDetailSingle.ForceOutList[0].Qty;
				}
				return 0;
			}
		}
		[Ignore, JsonIgnore]
		public string PrebookDate
		{
			get
			{
				if ((ItemDetailSingle != null)
					&& (ItemDetailSingle.ForceOutList != null)
					&& (ItemDetailSingle.ForceOutList.Count > 0))
				{
					return ItemDetailSingle.ForceOutList[0].Date;
				}
				return "";
			}
		}
		[Ignore, JsonIgnore]
		public bool ShowDate1Flag
		{
			get
			{
				if ((ItemDetailSingle != null) 
					&& (ItemDetailSingle.HistoryList != null)
					&& (ItemDetailSingle.HistoryList.Count > 0))
				{
					return true;
				}
				return false;
			}
		}
		[Ignore, JsonIgnore]
		public string Date1Text
		{
			get
			{
				string date1Text = "";
				if ((ItemDetailSingle != null)
					&& (ItemDetailSingle.HistoryList != null)
					&& (ItemDetailSingle.HistoryList.Count > 0))
				{
					History history = ItemDetailSingle.HistoryList[0];
					date1Text = history.Qty.ToString() + " on " + history.Date;
				}
				return date1Text;
			}
		}
		/// <summary>
		/// Shown when a second history entry exists or, failing that, any force-out.
		/// </summary>
		[Ignore, JsonIgnore]
		public bool ShowDate2Flag
		{
			get
			{
				if (ItemDetailSingle != null)
				{
					if ((ItemDetailSingle.HistoryList != null)
						&& (ItemDetailSingle.HistoryList.Count > 1))
					{
						return true;
					}
					if ((ItemDetailSingle.ForceOutList != null)
						&& (ItemDetailSingle.ForceOutList.Count > 0))
					{
						return true;
					}
				}
				return false;
			}
		}
		/// <summary>
		/// Prefers the second history entry over the first force-out. The two color properties
		/// below follow the same precedence, so the colors show which source the text came from.
		/// </summary>
		[Ignore, JsonIgnore]
		public string Date2Text
		{
			get
			{
				string date2Text = "";
				if (ItemDetailSingle != null)
				{
					if ((ItemDetailSingle.HistoryList != null)
						&& (ItemDetailSingle.HistoryList.Count > 1))
					{
						History history = ItemDetailSingle.HistoryList[1];
						date2Text = history.Qty.ToString() + " on " + history.Date;
					}
					else if ((ItemDetailSingle.ForceOutList != null)
						&& (ItemDetailSingle.ForceOutList.Count > 0))
					{
						ForceOut forceOut = ItemDetailSingle.ForceOutList[0];
						date2Text = forceOut.Qty.ToString() + " on " + forceOut.Date;
					}
				}
				return date2Text;
			}
		}
		[Ignore, JsonIgnore]
		public Color Date2Backcolor
		{
			get
			{
				if (ItemDetailSingle != null)
				{
					if ((ItemDetailSingle.HistoryList != null)
						&& (ItemDetailSingle.HistoryList.Count > 1))
					{
						return Resources.ResourceContainer.Get<Color>("colorBackgroundLight");
					}
					if ((ItemDetailSingle.ForceOutList != null)
						&& (ItemDetailSingle.ForceOutList.Count > 0))
					{
						return Resources.ResourceContainer.Get<Color>("colorBackgroundDark");
					}
					
				}
				// White when neither a second history entry nor a force-out exists.
				return Color.White;
			}
		}
		[Ignore, JsonIgnore]
		public Color Date2Forecolor
		{
			get
			{
				if (ItemDetailSingle != null)
				{
					if ((ItemDetailSingle.HistoryList != null)
						&& (ItemDetailSingle.HistoryList.Count > 1))
					{
						return Resources.ResourceContainer.Get<Color>("fontDark");
					}
					if ((ItemDetailSingle.ForceOutList != null)
						&& (ItemDetailSingle.ForceOutList.Count > 0))
					{
						return Resources.ResourceContainer.Get<Color>("fontLight");
					}

				}
				return Color.White;
			}
		}
		/// <summary>
		/// Held only in memory; it is neither stored by SQLite nor serialized to JSON.
		/// </summary>
		[Ignore, JsonIgnore] 
		public string RuntimeVisual {get;set;}
		#endregion
	}
}
