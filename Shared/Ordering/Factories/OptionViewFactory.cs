/*
 * Picks the view that edits an item's option by matching the option's type text without regard to
 * case, passing the item and option to that view's constructor.
 */
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Views.Options;
using Shared.Views.Options.Interfaces;

namespace Shared.Ordering.Factories
{
    /// <summary>
    /// Makes the page that sets an item's option, by the option's type; null for a type with no
    /// page.
    /// </summary>
    public class OptionViewFactory
    {
        public IOptionView Create(Item item, Option option)
        {
            // A null Type becomes empty text, so it matches no case and gives null; lowercasing
            // lets "CheckBox" and "checkbox" both match.
            switch ((option.Type ?? "").ToLower())
            {
                case "checkbox":
                    return new OptionCheckBoxView(item, option, false);
                case "date":
                    return new OptionDateView(item, option, false);
                case "text":
                    return new OptionTextView(item, option, false);
                case "list":
                    return new OptionListView(item, option, false);
                case "listqty":
                    // Unlike the four views above, this one is built without the extra false
                    // argument.
                    return new OptionListQtyView(item, option);
                case "quantitybreak":
                    // This view is given only the item, not the option.
                    return new Views.QuantityBreaks.QuantityBreakView(item);
            }
            return null;
        }
    }
}
