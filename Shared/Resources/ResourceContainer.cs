using Xamarin.Forms;

namespace Shared.Resources
{
    /// <summary>
    /// The application's resource dictionary (App.xaml's colours and texts), read and changed by
    /// key. Init must be given the dictionary first.
    /// </summary>
    public static class ResourceContainer
    {
        private static ResourceDictionary resources;

        public static void Init(ResourceDictionary dictionary)
        {
            resources = dictionary;
        }

        /// <summary>
        /// A missing key, or a value of another type, gives default(T).
        /// </summary>
        public static T Get<T>(string key)
        {
            var dictionary = resources ?? Application.Current?.Resources;
            if (dictionary != null && dictionary.TryGetValue(key, out object value) && value is T)
                return (T)value;
            return default(T);
        }

        /// <summary>
        /// Replaces the value, so every DynamicResource bound to the key takes it.
        /// </summary>
        public static void Set(string key, object value)
        {
            var dictionary = resources ?? Application.Current?.Resources;
            if (dictionary != null)
                dictionary[key] = value;
        }
    }
}
