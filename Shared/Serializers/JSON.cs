using Newtonsoft.Json;

namespace Shared.Serializers
{
    /// <summary>
    /// The app's JSON text form of objects (stored blobs and server payloads).
    /// </summary>
    public static class JSON
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T Deserialize<T>(string text)
        {
            return JsonConvert.DeserializeObject<T>(text);
        }
    }
}
