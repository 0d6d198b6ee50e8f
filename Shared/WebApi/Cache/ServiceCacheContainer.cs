using System;
using System.Collections.Generic;

namespace Shared.WebApi.Cache
{
    /// <summary>
    /// Answers of the web services kept for a while, keyed by address and request, so repeated
    /// lookups need no round trip. Cleared when the device is activated again.
    /// </summary>
    public static class ServiceCacheContainer
    {
        private static readonly Dictionary<string, KeyValuePair<DateTime, string>> entries = new Dictionary<string, KeyValuePair<DateTime, string>>();

        public static bool TryGet(string key, out string value)
        {
            lock (entries)
            {
                value = null;
                KeyValuePair<DateTime, string> entry;
                if (!entries.TryGetValue(key, out entry))
                    return false;
                if (entry.Key < DateTime.UtcNow)
                {
                    entries.Remove(key);
                    return false;
                }
                value = entry.Value;
                return true;
            }
        }

        public static void Set(string key, string value, TimeSpan lifetime)
        {
            lock (entries)
                entries[key] = new KeyValuePair<DateTime, string>(DateTime.UtcNow + lifetime, value);
        }

        public static void Clear()
        {
            lock (entries)
                entries.Clear();
        }
    }
}
