/*
 * Collects free text for one option and checks it on Okay against the option parameter before
 * handing it to complete. The checks run in order and stop at the first failure, which shows its
 * message in WarningText and leaves the page open. MaximumLength and KeyboardType come from the
 * same parameter and set up the entry field.
 */
using System.Globalization;
using Xamarin.Forms;
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Auxiliary;

namespace Shared.ViewModels.Options
{
    /// <summary>
    /// A typed answer, checked against the option's parameter: required, minimum length and, for
    /// numeric or decimal types, the number's bounds.
    /// </summary>
    public class OptionTextViewModel : OptionViewModel
    {
        private OptionParameter parameter;
        private string warningText = "";

        public string OptionText { get; set; }

        /// <summary>
        /// A MaxLength of 0 or less means no limit.
        /// </summary>
        public int MaximumLength => parameter.MaxLength > 0 ? parameter.MaxLength : int.MaxValue;

        public Keyboard KeyboardType => isNumber ? Keyboard.Numeric : Keyboard.Default;

        public string WarningText
        {
            get { return warningText; }
            set
            {
                warningText = value;
                NotifyPropertyChanged(nameof(WarningText));
                NotifyPropertyChanged(nameof(HasWarning));
            }
        }

        public bool HasWarning => !string.IsNullOrEmpty(warningText);

        private bool isNumber
        {
            get
            {
                // Type is compared case-insensitively, so "Numeric" and "DECIMAL" both count as
                // numbers, and a null type counts as text.
                var type = (parameter.Type ?? "").ToLower();
                return type == "numeric" || type == "decimal";
            }
        }

        public OptionTextViewModel(INavigation navigation, Item item, Option option, bool keepAliveOnDone) : base(navigation, item, option, keepAliveOnDone)
        {
            parameter = option.OptionParameter;
            OptionText = option.Value ?? "";
        }

        protected override void okayMethod()
        {
            // Surrounding whitespace is trimmed before every check and is not stored.
            var text = (OptionText ?? "").Trim();

            if (text.Length == 0)
            {
                if (option.Required)
                {
                    WarningText = "A value is required.";
                    return;
                }

                // An empty answer to an optional question clears the stored value.
                complete("");
                return;
            }

            if (parameter.MinLength > 0 && text.Length < parameter.MinLength)
            {
                WarningText = "Enter at least " + parameter.MinLength + " characters.";
                return;
            }

            if (isNumber)
            {
                // With the invariant culture and no thousands style, "2.5" parses and "2,5" is
                // rejected.
                if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
                {
                    WarningText = "Enter a number.";
                    return;
                }

                // Bounds are inclusive: with MinDecimal 1 and MaxDecimal 10, "10" passes and
                // "10.5" is rejected.
                if (number < parameter.MinDecimal || number > parameter.MaxDecimal)
                {
                    WarningText = "Enter a number from " + parameter.MinDecimal + " to " + parameter.MaxDecimal + ".";
                    return;
                }
            }

            WarningText = "";
            complete(text);
        }
    }
}
