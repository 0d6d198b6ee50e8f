using System;
using System.Windows.Input;
using Shared.Commands;
using Shared.Controls.Buttons;
using Shared.Ordering.Elements;
using Shared.ViewCellModels.Base;
using Xamarin.Forms;

namespace Shared.ViewCellModels.Items
{
    /// <summary>
    /// One item line of an order as its tile shows it: texts, quantity with plus and minus, unit,
    /// flags, watermark and image, and the gestures of the row (tap opens, right swipe deletes).
    /// </summary>
    public class ItemViewCellModel : BaseViewCellModel
    {
        /// <summary>
        /// Width of the quantity area on the right of a standard tile.
        /// </summary>
        protected const double QuantityWidth = 100;

        protected Item item;
        private bool allowActionFlags = true;
        private bool flashIsVisible;

        public Item Item => item;

        public ItemFlagModel Flag { get; private set; }
        public ItemWatermarkModel Watermark { get; private set; }
        public ItemImageModel Image { get; private set; }

        public Action<Item> OnItemDeleted { get; set; }

        public TapCommand ItemTappedCommand { get; set; }
        public TapCommand SwipeRightCommand { get; set; }
        public ICommand PlusCommand { get; set; }
        public ICommand MinusCommand { get; set; }
        public ICommand UOMCommand { get; set; }
        public ICommand ImageCommand { get; set; }
        public ICommand HistoryCommand { get; set; }
        public ICommand PrebookCommand { get; set; }
        public ICommand ComponentCommand { get; set; }

        /// <summary>
        /// Takes taps that land between the tile's buttons, so they don't open the item.
        /// </summary>
        public ICommand TapPassthroughBlocker { get; set; } = new Command(() => { });

        public ItemViewCellModel(Item item, Action<Item, TileFlagButtonModel> onFlagClicked)
        {
            this.item = item;

            Flag = new ItemFlagModel(this, item, onFlagClicked);
            Watermark = new ItemWatermarkModel(item);
            Image = new ItemImageModel(item);

            SwipeRightCommand = new TapCommand(swipeRightMethod, 1000);
            PlusCommand = new Command(() => changeQuantity(1));
            MinusCommand = new Command(() => changeQuantity(-1));
            UOMCommand = new Command(uomMethod);
            ImageCommand = Flag.ImageModel.Command;
            HistoryCommand = Flag.HistoryModel.Command;
            PrebookCommand = Flag.PrebookModel.Command;
            ComponentCommand = Flag.ComponentModel.Command;
        }

        /// <summary>
        /// Off on the detail page, where the flags show but don't open anything.
        /// </summary>
        public bool AllowActionFlags
        {
            get { return allowActionFlags; }
            set
            {
                allowActionFlags = value;
                Flag?.Refresh();
            }
        }

        public string Number => item.Number;

        public string Description => item.Details?.Description ?? "";

        public string HtmlDetail => item.Details?.HtmlDisplay ?? "";

        public string HtmlPartialDetail => HtmlDetail;

        public double HtmlFontSize => item.Details != null && item.Details.HtmlFontSize > 0 ? item.Details.HtmlFontSize : 12;

        public string Quantity => item.Qty.ToString();

        /// <summary>
        /// Smaller as the quantity gets longer, so it stays inside its button.
        /// </summary>
        public double TileQuantityFontSize
        {
            get
            {
                var length = Quantity.Length;
                if (length <= 3) return 24;
                if (length <= 5) return 18;
                return 14;
            }
        }

        /// <summary>
        /// A line can take a quantity once it is looked up, is orderable and its order is open.
        /// </summary>
        public virtual bool IsQuantityVisible => item.Details != null && item.Details.IsOrderable && !orderClosed;

        public bool ShowMinusButton => IsQuantityVisible && item.Qty > 0;

        /// <summary>
        /// Without quantity buttons, a tap on their area opens the item like the rest of the tile.
        /// </summary>
        public bool EnableQtyPassthrough => !IsQuantityVisible;

        public bool Unqueued => item.Details != null;

        public Thickness ViewCellActionBounds => IsQuantityVisible ? new Thickness(0, 0, QuantityWidth, 0) : new Thickness(0);

        public Rectangle QuantityDisplayBounds => new Rectangle(1, 0, QuantityWidth, 1);

        public Rectangle ItemAreaBounds => new Rectangle(Image.HasThumbnail ? 68 : 4, 1, 1, 56);

        public Rectangle DetailDisplayArea => new Rectangle(Image.HasThumbnail ? 68 : 4, 18, 1, 1);

        public Color FlashColor => Color.FromRgba(1, 1, 1, 0.6);

        /// <summary>
        /// Shown for a moment after the line changed, so the eye finds it.
        /// </summary>
        public bool FlashIsVisible
        {
            get { return flashIsVisible; }
            private set
            {
                flashIsVisible = value;
                NotifyPropertyChanged(nameof(FlashIsVisible));
            }
        }

        /// <summary>
        /// Refreshes everything the tile shows after the item's quantity or details changed, and
        /// flashes the row.
        /// </summary>
        public void NotifyInputPropertiesChanged()
        {
            Flag.Refresh();
            NotifyPropertyChanged();

            FlashIsVisible = true;
            Device.StartTimer(TimeSpan.FromMilliseconds(300), () =>
            {
                FlashIsVisible = false;
                return false;
            });
        }

        protected bool orderClosed => item.Order != null && (item.Order.Sent || item.Order.Locked);

        /// <summary>
        /// Stores a quantity change, keeping it at zero or above.
        /// </summary>
        protected void changeQuantity(int step)
        {
            if (!IsQuantityVisible)
            {
                return;
            }

            item.Qty = Math.Max(0, item.Qty + step);
            item.Save(true);
            NotifyInputPropertiesChanged();
            item.Order?.NotifyItemModified(item);
        }

        /// <summary>
        /// Moves to the next unit the item may be ordered in, wrapping after the last.
        /// </summary>
        private void uomMethod()
        {
            if (!IsQuantityVisible || !Flag.HasUOMs)
            {
                return;
            }

            var details = item.Details;
            var uom = item.UOM;
            for (int i = 0; i < 3; i++)
            {
                uom = uom % 3 + 1;
                if ((uom == 1 && details.AllowedUOM1) || (uom == 2 && details.AllowedUOM2) || (uom == 3 && details.AllowedUOM3))
                {
                    break;
                }
            }

            item.UOM = uom;
            item.Save(true);
            NotifyInputPropertiesChanged();
            item.Order?.NotifyItemModified(item);
        }

        private async void swipeRightMethod(object obj)
        {
            if (orderClosed)
            {
                return;
            }

            var confirm = await Application.Current.MainPage.DisplayAlert("Delete Item?", "Are you sure you want to remove " + item.Number + " from your order?", "Yes", "No");
            if (!confirm)
            {
                return;
            }

            item.Deleted = true;
            item.Save(true);
            OnItemDeleted?.Invoke(item);
        }
    }
}
