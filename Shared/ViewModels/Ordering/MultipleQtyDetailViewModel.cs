/*
 * Detail screen for items counted in two units, UOM1OnHand and UOM2OnHand. The tile's two
 * increment commands choose which count the keypad edits through viewCellModel.SelectedQuantity,
 * starting on uom2. Every key or delete updates that count and then recomputes the inventory
 * quantity with CalculateInventoryQuantity.
 */
using System;
using Xamarin.Forms;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Ordering.Auxiliary;
using Shared.ViewModels.Ordering.Submodels;
using Shared.Setup;
using Shared.ViewCellModels.Items;
using Shared.Controls.ItemTiles;
using Shared.Controls.Buttons;
using Shared.Ordering.Headers;
using Shared.Ordering.Elements;
using Shared.Delegates;
using Shared.Ordering.Elements.Enums;
using Shared.Helpers.Items;

namespace Shared.ViewModels.Ordering
{
    public class MultipleQtyDetailViewModel : DetailViewModel
    {
        public override View CreateItemTile()
        {
            return new MultipleQtyTile();
        }

        /// <summary>
        /// Created by CreateItemViewModel while the base constructor runs, so it is already set
        /// when this class's constructor body starts.
        /// </summary>
        MultipleQtyViewDetailModel viewCellModel;
        public override ItemViewCellModel CreateItemViewModel(Item item)
        {
            viewCellModel = new MultipleQtyViewDetailModel(item, onFlagClicked);
            viewCellModel.UOM1Increment = new Command(uom1Tapped);
            viewCellModel.UOM2Increment = new Command(uom2Tapped);
            return viewCellModel;
        }

        public MultipleQtyDetailViewModel(INavigation navigation, Order order, Item item, bool postLookupPopUp = false) : base(navigation, order, item, postLookupPopUp)
        {
            // Starts on the second unit; making the keypad visible resets the first-tap state, so
            // the first digit replaces that count.
            viewCellModel.SelectedQuantity = "uom2";
            QuantityKeypadVisible = true;
        }

        public override void ViewAppearing(bool firstApperance)
        {
            // Replaces the base ViewAppearing without calling it, so the popup-option and
            // initial-keypad logic does not run. Each appearance instead marks the item touched
            // and saves it with a fresh timestamp.
            item.Touched = true;
            item.Save(refreshTimeStamp: true);
            OnItemModified?.Invoke(item);
        }

        void uom1Tapped()
        {
            // Sent orders ignore unit taps. Otherwise the keypad shows with its first-tap state
            // reset, and later digits go to UOM1OnHand.
            if (order.Sent)
            {
                return;
            }
            QuantityKeypadVisible = true;
            viewCellModel.SelectedQuantity = "uom1";
        }
        void uom2Tapped()
        {
            if (order.Sent)
            {
                return;
            }
            QuantityKeypadVisible = true;
            viewCellModel.SelectedQuantity = "uom2";
        }

        public override void quantityKeyPressed(object obj)
        {
            if (obj == null)
            {
                return;
            }

            var qtyString = "";
            // Appends to the selected count with the same four-digit limit as the base; UOM1OnHand
            // 7 with uom1 selected and key 2 after the first tap gives 72.
            if (!isFirstQuantityTap)
            {
                switch (viewCellModel.SelectedQuantity)
                {
                    case "uom1":
                        qtyString = item.UOM1OnHand.ToString();
                        break;
                    case "uom2":
                        qtyString = item.UOM2OnHand.ToString();
                        break;
                }
                qtyString = qtyString.TrimStart('0');
            }
            if (qtyString.Length < 4)
            {
                qtyString += obj.ToString();
            }
            isFirstQuantityTap = false;

            int newQty = 0;
            _ = int.TryParse(qtyString, out newQty);

            item.Deleted = false;

            switch (viewCellModel.SelectedQuantity)
            {
                case "uom1":
                    item.UOM1OnHand = newQty;
                    break;
                case "uom2":
                    item.UOM2OnHand = newQty;
                    break;
            }
            // The derived inventory quantity is recomputed after either count changes.
            item.CalculateInventoryQuantity();
            if (item.ID < 1)
            {
                item.Save(true);
            }
            else
            {
                quantityValuesChanged = true;
            }

            OnItemModified?.Invoke(item);

            ItemModel.NotifyInputPropertiesChanged();
        }
        public override void quantityDeletePressed(object obj)
        {
            var qtyString = "";
            switch (viewCellModel.SelectedQuantity)
            {
                case "uom1":
                    qtyString = item.UOM1OnHand.ToString();
                    break;
                case "uom2":
                    qtyString = item.UOM2OnHand.ToString();
                    break;
            }
            qtyString = qtyString.TrimStart('0');
            isFirstQuantityTap = false;
            // UOM2OnHand 45 with uom2 selected becomes 4; a count of 0 trims to empty and nothing
            // changes.
            if (!string.IsNullOrEmpty(qtyString))
            {
                qtyString = qtyString.Substring(0, qtyString.Length - 1);

                int newQty = 0;
                _ = int.TryParse(qtyString, out newQty);

                item.Deleted = false;
                switch (viewCellModel.SelectedQuantity)
                {
                    case "uom1":
                        item.UOM1OnHand = newQty;
                        break;
                    case "uom2":
                        item.UOM2OnHand = newQty;
                        break;
                }
                item.CalculateInventoryQuantity();
                // Always deferred to ViewDisappearing, even for items without an ID.
                quantityValuesChanged = true;

                OnItemModified?.Invoke(item);

                ItemModel.NotifyInputPropertiesChanged();
            }
        }
    }
}
