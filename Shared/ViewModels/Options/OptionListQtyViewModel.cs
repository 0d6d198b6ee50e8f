/*
 * Sets a count for every item of one option, reading and writing the option's value as
 * comma-joined "ABBREV:qty" pairs. The constructor parses the stored pairs and writes each count
 * straight into its OptionItem. The row models wrap those same objects, so their plus and minus
 * commands change the counts the view model later reads. Okay keeps the positive counts, sets the
 * item's quantity to their sum, stores the pairs through complete and then raises OnModified.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Auxiliary;
using static Shared.Delegates.Delegates;

namespace Shared.ViewModels.Options
{
    /// <summary>
    /// A quantity for each of the option's items. The option's value keeps them as
    /// "ABBREV:qty" pairs joined by commas, and the item's quantity becomes their sum.
    /// </summary>
    public class OptionListQtyViewModel : OptionViewModel
    {
        public OnItemModifiedDelegate OnModified { get; set; }

        public List<OptionItemQtyModel> Items { get; private set; }

        public OptionListQtyViewModel(INavigation navigation, Item item, Option option) : base(navigation, item, option, false)
        {
            var stored = new Dictionary<string, int>();
            // A pair with no colon, more than one colon or a non-integer count is skipped, and a
            // repeated abbreviation keeps its last count; "AB:2,CD:x,EF:1" gives AB=2 and EF=1.
            foreach (var pair in (option.Value ?? "").Split(','))
            {
                var parts = pair.Split(':');
                if (parts.Length == 2 && int.TryParse(parts[1], out int qty))
                {
                    stored[parts[0]] = qty;
                }
            }

            Items = (option.OptionItems ?? new List<OptionItem>()).Select(x =>
            {
                // An item absent from the stored value starts at 0; the OptionItem objects are
                // changed in place, so any count they held before is overwritten.
                x.Quantity = stored.TryGetValue(x.Abbrev ?? "", out int qty) ? qty : 0;
                return new OptionItemQtyModel(x);
            }).ToList();
        }

        protected override void okayMethod()
        {
            // Zero counts are left out of both the sum and the stored text: AB=2, CD=0, EF=1 give
            // Qty 3 and the value "AB:2,EF:1", while all zeros give Qty 0 and an empty value.
            var counted = Items.Where(x => x.OptionItem.Quantity > 0).ToList();

            item.Deleted = false;
            item.Qty = counted.Sum(x => x.OptionItem.Quantity);

            complete(string.Join(",", counted.Select(x => x.OptionItem.Abbrev + ":" + x.OptionItem.Quantity)));

            OnModified?.Invoke(item);
        }
    }

    /// <summary>
    /// One row of the quantity list: minus, the quantity (a tap adds one) and plus.
    /// </summary>
    public class OptionItemQtyModel : INotifyPropertyChanged
    {
        public OptionItem OptionItem { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Description => OptionItem.Description;

        public string Quantity => OptionItem.Quantity.ToString();

        public Color BackgroundColor => OptionItem.Quantity > 0 ? Color.FromHex("#EEEEEE") : Color.White;

        public ICommand PlusCommand { get; private set; }
        public ICommand QtyCommand { get; private set; }
        public ICommand MinusCommand { get; private set; }

        public OptionItemQtyModel(OptionItem optionItem)
        {
            OptionItem = optionItem;
            PlusCommand = new Command(() => change(1));
            QtyCommand = PlusCommand;
            MinusCommand = new Command(() => change(-1));
        }

        private void change(int step)
        {
            // Minus at zero stays at zero, and both displayed properties depend on the count, so
            // both are raised.
            OptionItem.Quantity = Math.Max(0, OptionItem.Quantity + step);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Quantity)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(BackgroundColor)));
        }
    }
}
