/*
 * Turns an item's display slots into label, value, visibility and color for the UI.
 * ItemDisplayHelper builds one ItemDisplayField for each entry of the item detail's DisplayList,
 * and its indexer can reorder the slots. A field prefers an Option whose parameter targets its
 * slot index, but only once the item has an OptionResult with that option's Key. Otherwise it
 * falls back to the Display entry, and an empty field hides everything.
 */
using System;
using Shared.ServiceInterfaces;
using Shared.Resources;
using Shared.Ordering.Elements.Auxiliary;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Linq;

namespace Shared.Legacy.Objects
{
	/// <summary>
	/// Legacy object for providing business logic around displaying values behind the scenes, independant of the xaml UI display fields.
	/// </summary>
	public class ItemDisplayHelper
    {
		private Item item;
		private ItemDetail itemDetail;

		/// <summary>
		/// Holds one field per DisplayList entry, in list order. It stays empty when the item has
		/// no detail, so every index then yields an empty field.
		/// </summary>
		private List<ItemDisplayField> collection = new List<ItemDisplayField>();

		//Used to replace the displaymappings with a different order (typical for any App for this integration)
		public int[] OverrideDisplayFields = {};

		public ItemDisplayHelper(Item item)
		{
			this.item = item;
			itemDetail = item.ItemDetailSingle;

			if (itemDetail != null)
			{
				for (int i = 0; i < itemDetail.DisplayList.Count; i++)
				{
					collection.Add(new ItemDisplayField(item, i));
				}
			}
		}

		public ItemDisplayField this[int index] 
		{
			get
			{
				//Check for override
				var idx = index;
				// Indexes below the override array's length are remapped through it. With {2, 0},
				// index 0 returns field 2 and index 1 returns field 0, while index 4 passes
				// through unchanged.
				if (OverrideDisplayFields.Length > idx)
				{
					idx = OverrideDisplayFields[idx];
				}

				// An index with no built field, such as 5 when three fields exist, gets a new
				// empty field.
				if (idx < collection.Count)
				{
					return collection[idx];
				}

				//Return an empty field (everything hidden)
				return new ItemDisplayField();
			}
		}
    }

	public class ItemDisplayField
	{
		private Item item;
		private ItemDetail itemDetail;
		private int index;
		private Option optionOverride;
		private OptionResult optionResult;
		private Display display;

		public ItemDisplayField()
		{
			//EMPTY VOID
		}

		public ItemDisplayField(Item item, int index)
		{
			this.item = item;
			itemDetail = item.ItemDetailSingle;
			this.index = index;

			if (itemDetail != null)
			{
				display = itemDetail.DisplayList[index];

				if (itemDetail.OptionList != null)
				{
					// Only the first option aimed at this slot is used, and the getters look up
					// its result later.
					optionOverride = itemDetail.OptionList.FirstOrDefault(x => x.OptionParameter != null && x.OptionParameter.DisplayField == index);
				}
			}
		}

		public string Label
		{
			get
			{
				// A found result is cached. While the item has no matching OptionResult, each
				// getter searches again, so a result added later still takes over the slot.
				if (optionOverride != null && optionResult == null)
				{ 
					optionResult = item.OptionResults.FirstOrDefault(x => x.Key == optionOverride.Key);
				}

				if (optionResult != null)
				{
					return optionOverride.OptionParameter.DisplayLabel;
				}

				if (display == null) return "";

				return display.Field;
			}
		}

		public string Value
		{
			get
			{
				if (optionOverride != null && optionResult == null)
				{
					optionResult = item.OptionResults.FirstOrDefault(x => x.Key == optionOverride.Key);
				}

				if (optionResult != null)
				{
					return optionResult.Value;
				}

				if (display == null) return "";

				var value = display.Value;
				if (String.IsNullOrEmpty(value)) return "";

				// Only the exact placeholders {cost}, {srp} and {margin} are replaced, with two
				// decimals, so a cost of 3.5 shows as 3.50. Other text with braces is returned as
				// stored.
				if (value.Contains("{"))
				{
					switch (value)
					{
						case "{cost}":
							if (itemDetail != null && item != null)
							{
								value = item.Cost.ToString("F2");
							}
							break;
						case "{srp}":
							if (itemDetail != null && item != null)
							{
								value = item.SRP.ToString("F2");
							}
							break;
						case "{margin}":
							if (itemDetail != null && item != null)
							{
								value = item.Margin.ToString("F2");
							}
							break;
					}
				}
				
				return value;
			}
		}

		/// <summary>
		/// Status bool indicating if the display field is shown, either through an Option override or its display mapping.
		/// </summary>
		/// <value><c>true</c> if this field is visible; otherwise, <c>false</c>.</value>
		public bool Visible
		{
			get
			{
				if(optionOverride != null && optionResult == null)
				{
					optionResult = item.OptionResults.FirstOrDefault(x => x.Key == optionOverride.Key);
				}

				if (optionResult != null)
				{
					return true;
				}

				if(display == null) return false;

				return true;
			}
		}

		public Color Color
		{
			get
			{
				if (optionOverride != null && optionResult == null)
				{
					optionResult = item.OptionResults.FirstOrDefault(x => x.Key == optionOverride.Key);
				}

				// The option's color applies only while its result exists. Otherwise the display
				// entry's color is used, then black.
				if (optionResult != null && optionOverride.OptionParameter != null && !String.IsNullOrEmpty(optionOverride.OptionParameter.DisplayColor))
				{
					return (Color)new ColorTypeConverter().ConvertFromInvariantString(optionOverride.OptionParameter.DisplayColor);
				}

				if(display != null && !String.IsNullOrEmpty(display.Color))
				{
					return (Color)new ColorTypeConverter().ConvertFromInvariantString(display.Color);
				}

				return Color.Black;
			}
		}

	}
}
