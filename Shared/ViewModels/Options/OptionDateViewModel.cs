/*
 * Edits one option's answer as a date. The constructor sets the picker's range from the option
 * parameter and seeds Value from the stored text. Each missing bound falls back to the first day
 * of 1900 or the last day of 2100. Okay formats Value back with the same pattern and invariant
 * culture and hands it to complete.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Auxiliary;

namespace Shared.ViewModels.Options
{
    /// <summary>
    /// A date answer within the option parameter's bounds, stored as MM/dd/yyyy. Starts on the
    /// stored date, else today.
    /// </summary>
    public class OptionDateViewModel : OptionViewModel
    {
        private const string format = "MM/dd/yyyy";

        public DateTime Value { get; set; }

        public DateTime MinimumDate { get; private set; }

        public DateTime MaximumDate { get; private set; }

        public OptionDateViewModel(INavigation navigation, Item item, Option option, bool keepAliveOnDone) : base(navigation, item, option, keepAliveOnDone)
        {
            var parameter = option.OptionParameter;

            MinimumDate = parameter.MinDate ?? new DateTime(1900, 1, 1);
            MaximumDate = parameter.MaxDate ?? new DateTime(2100, 12, 31);

            // Parsing is exact and culture-invariant, so a null value, a different separator, or a
            // month or day without two digits falls back to today.
            if (DateTime.TryParseExact(option.Value ?? "", format, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime stored))
            {
                Value = stored;
            }
            else
            {
                Value = DateTime.Today;
            }
        }

        protected override void okayMethod()
        {
            complete(Value.ToString(format, CultureInfo.InvariantCulture));
        }
    }
}
