/*
 * Holds the picked date for a date instruction and writes it back in one fixed text form, the same
 * form the constructor parses when the page is opened again.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers.Base;

namespace Shared.ViewModels.Instructions
{
    /// <summary>
    /// A date instruction, stored as MM/dd/yyyy. Starts on the stored date, else today.
    /// </summary>
    public class InstructionDateViewModel : InstructionBaseViewModel
    {
        private const string format = "MM/dd/yyyy";

        public DateTime Value { get; set; }

        public DateTime MinimumDate { get; } = new DateTime(1900, 1, 1);

        public DateTime MaximumDate { get; } = new DateTime(2100, 12, 31);

        public InstructionDateViewModel(INavigation navigation, Header header, Instruction instruction, bool keepAliveOnDone) : base(navigation, header, instruction, keepAliveOnDone)
        {
            // The exact format and invariant culture make parsing independent of the device's
            // locale. A null, empty or differently shaped value fails the parse and falls back to
            // today.
            if (DateTime.TryParseExact(instruction.Value ?? "", format, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime stored))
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
            // With the invariant culture, the "/" in the format stays a slash even where the
            // device's culture uses another date separator, so the text round-trips through the
            // constructor.
            complete(Value.ToString(format, CultureInfo.InvariantCulture));
        }
    }
}
