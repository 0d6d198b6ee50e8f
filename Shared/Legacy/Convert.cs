using System.Collections.Generic;
using Shared.Converters;

namespace Shared.Legacy
{
    /// <summary>
    /// The legacy name of Change's row conversions, which the legacy objects read rows with.
    /// </summary>
    public static class Convert
    {
        public static string ToString(Dictionary<string, object> row, string key) => Change.ToString(row, key);
        public static int ToInt32(Dictionary<string, object> row, string key) => Change.ToInt32(row, key);
        public static double ToDouble(Dictionary<string, object> row, string key) => Change.ToDouble(row, key);
        public static float ToFloat(Dictionary<string, object> row, string key) => Change.ToFloat(row, key);
        public static bool ToBool(Dictionary<string, object> row, string key) => Change.ToBool(row, key);
    }
}
