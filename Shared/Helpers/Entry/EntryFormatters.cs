using System.Globalization;
using System.Linq;

namespace Shared.Helpers.Entry
{
    /// <summary>
    /// Formats text as it is typed into an entry.
    /// </summary>
    public static class EntryFormatters
    {
        /// <summary>
        /// Reads the digits as cents, the way a till does: "1250" and "12.50" both give "12.50",
        /// typing 5 after it gives "125.05". Text without digits gives an empty box.
        /// </summary>
        public static string AsPrice(string value)
        {
            var digits = new string((value ?? "").Where(char.IsDigit).ToArray());

            if (digits.Length == 0)
            {
                return "";
            }

            var cents = decimal.Parse(digits, CultureInfo.InvariantCulture);

            return (cents / 100).ToString("F2", CultureInfo.InvariantCulture);
        }
    }
}
