using System;
using System.Windows.Input;
using Shared.Controls.Buttons;
using Shared.Ordering.Elements;
using Shared.Resources;
using Xamarin.Forms;

namespace Shared.ViewCellModels.Items
{
    /// <summary>
    /// An item of a par order: the par level and the count on hand are kept, and the quantity
    /// ordered is what brings the shelf back up to par.
    /// </summary>
    public class ParItemViewCellModel : ItemViewCellModel
    {
        public ICommand PARIncrement { get; set; }
        public ICommand PARDecrement { get; set; }
        public ICommand QOHIncrement { get; set; }
        public ICommand QOHDecrement { get; set; }

        public ParItemViewCellModel(Item item, Action<Item, TileFlagButtonModel> onFlagClicked) : base(item, onFlagClicked)
        {
            PARIncrement = new Command(() => changePar(1));
            PARDecrement = new Command(() => changePar(-1));
            QOHIncrement = new Command(() => changeOnHand(1));
            QOHDecrement = new Command(() => changeOnHand(-1));
        }

        public string Par => item.ParQty.ToString();

        public string OnHand => item.QtyOnHand.ToString();

        public bool ShowPARMinusButton => IsQuantityVisible && item.ParQty > 0;

        public bool ShowQOHMinusButton => IsQuantityVisible && item.QtyOnHand > 0;

        public Color PARBackcolor => ResourceContainer.Get<Color>("colorBackgroundLight");

        public Color QOHBackcolor => ResourceContainer.Get<Color>("colorBackgroundLight");

        public Color QTYBackcolor => ResourceContainer.Get<Color>("colorBackgroundLight");

        private void changePar(int step)
        {
            if (!IsQuantityVisible)
            {
                return;
            }

            item.ParQty = Math.Max(0, item.ParQty + step);
            applyPar();
        }

        private void changeOnHand(int step)
        {
            if (!IsQuantityVisible)
            {
                return;
            }

            item.QtyOnHand = Math.Max(0, item.QtyOnHand + step);
            applyPar();
        }

        /// <summary>
        /// Sets the order quantity from par and on hand, then stores the line.
        /// </summary>
        protected void applyPar()
        {
            item.Qty = OrderQuantity();
            item.Save(true);
            NotifyInputPropertiesChanged();
            item.Order?.NotifyItemModified(item);
        }

        /// <summary>
        /// What is missing to par: par 12 with 5 on hand orders 7.
        /// </summary>
        protected virtual int OrderQuantity()
        {
            return Math.Max(0, item.ParQty - item.QtyOnHand);
        }
    }

    /// <summary>
    /// An item of a par percent order: it is ordered back up to par only once the count on hand
    /// falls below the item's percentage of par.
    /// </summary>
    public class ParPercentItemViewCellModel : ParItemViewCellModel
    {
        public ICommand PercentIncrement { get; set; }
        public ICommand PercentDecrement { get; set; }

        public ParPercentItemViewCellModel(Item item, Action<Item, TileFlagButtonModel> onFlagClicked) : base(item, onFlagClicked)
        {
            PercentIncrement = new Command(() => changePercent(1));
            PercentDecrement = new Command(() => changePercent(-1));
        }

        public string ParQuanitity => Par;

        public string OnHandQuantity => OnHand;

        public string Percent => item.Percent.ToString();

        public bool ShowPercentMinusButton => IsQuantityVisible && item.Percent > 0;

        public Color PercentBackcolor => ResourceContainer.Get<Color>("colorBackgroundLight");

        private void changePercent(int step)
        {
            if (!IsQuantityVisible)
            {
                return;
            }

            item.Percent = Math.Min(100, Math.Max(0, item.Percent + step));
            applyPar();
        }

        /// <summary>
        /// Par 10 at 50%: 4 on hand orders 6, 5 on hand orders nothing.
        /// </summary>
        protected override int OrderQuantity()
        {
            if (item.QtyOnHand * 100 < item.ParQty * item.Percent)
            {
                return base.OrderQuantity();
            }

            return 0;
        }
    }
}
