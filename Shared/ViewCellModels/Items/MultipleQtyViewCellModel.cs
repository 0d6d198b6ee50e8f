/*
 * Drives a tile with separate counts for the first and second unit, each with its own plus and
 * minus command. Each step clamps the count at zero, marks the item touched and has the item
 * recompute its quantity from the counts. It then saves the item and refreshes and notifies like
 * the base tile. The detail-page subclass adds a selected unit that darkens that unit's button
 * background.
 */
using System;
using System.Windows.Input;
using Shared.Controls.Buttons;
using Shared.Ordering.Elements;
using Shared.Resources;
using Xamarin.Forms;

namespace Shared.ViewCellModels.Items
{
    /// <summary>
    /// An item counted in two units (the second unit in whole cases, the first in singles); the
    /// item turns the two counts into its quantity.
    /// </summary>
    public class MultipleQtyViewCellModel : ItemViewCellModel
    {
        public ICommand UOM1Increment { get; set; }
        public ICommand UOM1Decrement { get; set; }
        public ICommand UOM2Increment { get; set; }
        public ICommand UOM2Decrement { get; set; }

        public MultipleQtyViewCellModel(Item item, Action<Item, TileFlagButtonModel> onFlagClicked) : base(item, onFlagClicked)
        {
            UOM1Increment = new Command(() => changeCount(1, 0));
            UOM1Decrement = new Command(() => changeCount(-1, 0));
            UOM2Increment = new Command(() => changeCount(0, 1));
            UOM2Decrement = new Command(() => changeCount(0, -1));
        }

        public string UOM1 => item.Details?.UOM1 ?? "";

        public string UOM2 => item.Details?.UOM2 ?? "";

        /// <summary>
        /// Blank until the unit has been counted.
        /// </summary>
        public string UOM1Quantity => item.UOM1OnHand < 0 ? "" : item.UOM1OnHand.ToString();

        public string UOM2Quantity => item.UOM2OnHand < 0 ? "" : item.UOM2OnHand.ToString();

        /// <summary>
        /// Minus hides at zero and while the unit is uncounted, since an uncounted count is
        /// negative.
        /// </summary>
        public bool ShowUOM1MinusButton => IsQuantityVisible && item.UOM1OnHand > 0;

        public bool ShowUOM2MinusButton => IsQuantityVisible && item.UOM2OnHand > 0;

        public virtual Color UOM1Backcolor => ResourceContainer.Get<Color>("colorBackgroundLight");

        public virtual Color UOM2Backcolor => ResourceContainer.Get<Color>("colorBackgroundLight");

        public Color QTYBackcolor => ResourceContainer.Get<Color>("colorBackgroundLight");

        private void changeCount(int uom1Step, int uom2Step)
        {
            if (!IsQuantityVisible)
            {
                return;
            }

            // A negative count means uncounted and is treated as zero before stepping: uncounted
            // plus one gives 1, and uncounted minus one gives 0, which then shows as counted.
            if (uom1Step != 0)
            {
                item.UOM1OnHand = Math.Max(0, Math.Max(0, item.UOM1OnHand) + uom1Step);
            }
            if (uom2Step != 0)
            {
                item.UOM2OnHand = Math.Max(0, Math.Max(0, item.UOM2OnHand) + uom2Step);
            }
            // The recompute runs after both counts are set and before Save, so the stored quantity
            // matches them.
            item.Touched = true;
            item.CalculateInventoryQuantity();
            item.Save(true);
            NotifyInputPropertiesChanged();
            item.Order?.NotifyItemModified(item);
        }
    }

    /// <summary>
    /// The two-unit tile of the detail page, where the keypad types into the chosen unit; the
    /// chosen unit's button is highlighted.
    /// </summary>
    public class MultipleQtyViewDetailModel : MultipleQtyViewCellModel
    {
        private string selectedQuantity = "";

        public MultipleQtyViewDetailModel(Item item, Action<Item, TileFlagButtonModel> onFlagClicked) : base(item, onFlagClicked)
        {
        }

        /// <summary>
        /// "uom1" or "uom2".
        /// </summary>
        public string SelectedQuantity
        {
            get { return selectedQuantity; }
            set
            {
                // Both backcolours are raised because the overrides below read this field; any
                // value other than "uom1" or "uom2" leaves both light.
                selectedQuantity = value;
                NotifyPropertyChanged(nameof(UOM1Backcolor));
                NotifyPropertyChanged(nameof(UOM2Backcolor));
            }
        }

        public override Color UOM1Backcolor => selectedQuantity == "uom1" ? ResourceContainer.Get<Color>("colorBackgroundDark") : base.UOM1Backcolor;

        public override Color UOM2Backcolor => selectedQuantity == "uom2" ? ResourceContainer.Get<Color>("colorBackgroundDark") : base.UOM2Backcolor;
    }
}
