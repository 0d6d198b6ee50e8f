/*
 * Presents an option's items as a list. A tap passes the tapped item's abbreviation to complete,
 * which stores it and closes the page unless it is kept alive.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Auxiliary;

namespace Shared.ViewModels.Options
{
    /// <summary>
    /// A choice from the option's items; tapping one stores its abbreviation.
    /// </summary>
    public class OptionListViewModel : OptionViewModel
    {
        public List<OptionItem> Items { get; private set; }

        public TapCommand OptionItemTapped { get; set; }

        public OptionListViewModel(INavigation navigation, Item item, Option option, bool keepAliveOnDone) : base(navigation, item, option, keepAliveOnDone)
        {
            Items = option.OptionItems ?? new List<OptionItem>();
            OptionItemTapped = new TapCommand(itemTapped, 500);
        }

        private void itemTapped(object obj)
        {
            // A tap on anything other than an OptionItem is ignored, and the page stays open.
            if (obj is OptionItem optionItem)
            {
                complete(optionItem.Abbrev);
            }
        }

        /// <summary>
        /// Okay keeps the stored choice.
        /// </summary>
        protected override void okayMethod()
        {
            // Passing the current value back still runs complete, so the item is reblobbed and
            // saved and OnDone fires even when nothing changed.
            complete(option.Value);
        }
    }
}
