/*
 * Wraps a string-to-string SerializableDictionary so it can be stored as XML; Add overwrites the
 * value of an existing key.
 */
namespace Shared.Legacy.Data
{
    public class HelperLibrary
    {
        public SerializableDictionary<string, string> Library = new SerializableDictionary<string, string>();

        public HelperLibrary()
        {
        }

        public void Add(string key, string value)
        {
            if (Library.ContainsKey(key))
                Library[key] = value;
            else
                Library.Add(key, value);
        }

        public string Get(string key)
        {
            string ret = "";
            // A missing key returns null, because TryGetValue overwrites ret with the default
            // value.
            Library.TryGetValue(key, out ret);
            return ret;
        }

        public void Clear()
        {
            Library.Clear();
        }
    }
}
