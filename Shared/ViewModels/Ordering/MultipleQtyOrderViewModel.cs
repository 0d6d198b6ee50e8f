/*
 * Order screen for items counted in two units, where each scan adds one to one of the counts and
 * marks the item touched.
 */
using Xamarin.Forms;
using Shared.ViewModels.Base;
using Shared.Commands;
using Shared.Ordering.Headers;
using Shared.Ordering.Elements;
using Shared.ViewCellModels.Items;


namespace Shared.ViewModels.Ordering
{
    public class MultipleQtyOrderViewModel : OrderViewModel
    {
        public MultipleQtyOrderViewModel(INavigation navigation, Order order) : base(navigation,order)
        {
        }

        protected override void incrementItemQuantity(Item item, string scannedvalue)
        {
            if (item.Details == null)
            {
                return;
            }

            // A scan equal to the item's UPC2 counts toward UOM2OnHand and any other scan toward
            // UOM1OnHand. A negative count is first reset to 0, so -3 becomes 1 after one scan.
            // Items without Details are left unchanged.
            if (scannedvalue == item.Details.UPC2)
            {
                if (item.UOM2OnHand < 0)
                {
                    item.UOM2OnHand = 0;
                }
                item.UOM2OnHand++;
            }
            else
            {
                if (item.UOM1OnHand < 0)
                {
                    item.UOM1OnHand = 0;
                }
                item.UOM1OnHand++;
            }

            item.Touched = true;
            // Keeps the derived inventory quantity in step with the two counts.
            item.CalculateInventoryQuantity();
        }

        protected override ItemViewCellModel createItemViewCellModel(Item item)
        {
            return base.createItemViewCellModel(item);
        }

        /// <summary>
        /// Sets "Touched" to true on the instantiated item
        /// </summary>
        /// <returns>The item's view cell model.</returns>
        protected override ItemViewCellModel instantiateItem(string value)
        {
            ItemViewCellModel itemViewCellModel = base.instantiateItem(value);

            itemViewCellModel.Item.Touched = true;

            return itemViewCellModel;
        }
    }
}
