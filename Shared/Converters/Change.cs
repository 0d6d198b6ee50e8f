using System;
using System.Collections.Generic;
using System.Globalization;

namespace Shared.Converters
{
    /// <summary>
    /// Lenient conversions of server row values and entered text. A missing key, null, DBNull or
    /// text that does not parse gives the type's empty value ("", 0, false).
    /// </summary>
    public static class Change
    {
        static object get(Dictionary<string, object> row, string key)
        {
            object value;
            if (row == null || !row.TryGetValue(key, out value))
            {
                return null;
            }
            return value;
        }

        public static string ToString(Dictionary<string, object> row, string key)
        {
            object value = get(row, key);
            if (value == null || value is DBNull)
            {
                return "";
            }
            // Invariant formatting keeps a decimal point, e.g. 2.5 gives "2.5" even on a device
            // set to a comma locale.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static int ToInt32(Dictionary<string, object> row, string key)
        {
            return ToInt32(get(row, key));
        }

        public static double ToDouble(Dictionary<string, object> row, string key)
        {
            return ToDouble(get(row, key));
        }

        public static float ToFloat(Dictionary<string, object> row, string key)
        {
            return ToFloat(get(row, key));
        }

        public static bool ToBool(Dictionary<string, object> row, string key)
        {
            object value = get(row, key);
            if (value is bool)
            {
                return (bool)value;
            }
            // Servers send flags as true/false, 1/0 or Y/N.
            string text = value == null ? "" : Convert.ToString(value, CultureInfo.InvariantCulture).Trim().ToLower();
            // Only these four texts count as true; "0", "n", "1.0" or any other text gives false.
            return text == "true" || text == "1" || text == "y" || text == "yes";
        }

        public static int ToInt32(object value)
        {
            // The cast truncates toward zero: "3.9" gives 3 and "-3.9" gives -3.
            return (int)ToDouble(value);
        }

        public static float ToFloat(object value)
        {
            return (float)ToDouble(value);
        }

        public static double ToDouble(object value)
        {
            if (value == null || value is DBNull)
            {
                return 0;
            }
            // Numbers and other convertible non-text values skip parsing, e.g. the int 5 becomes
            // 5.0 and the bool true becomes 1.
            if (value is IConvertible && !(value is string))
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            double result;
            // A failed parse leaves result at 0. NumberStyles.Any accepts a sign, exponents and
            // thousands separators, so "1,234.5" gives 1234.5.
            double.TryParse(value.ToString().Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out result);
            return result;
        }
    }
}
