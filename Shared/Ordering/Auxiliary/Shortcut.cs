using Newtonsoft.Json;
using SQLite;

namespace Shared.Ordering.Auxiliary
{
    /// <summary>
    /// A button on the ordering screen running an action; Parameters is JSON text.
    /// </summary>
    public class Shortcut
    {
        public string Label { get; set; }

        public string Action { get; set; }

        public string Parameters { get; set; }

        public class ShortcutParameter
        {
            public string[] Category = new string[0];
            public string Instruction = "";
        }

        /// <summary>
        /// Parsed on every read; empty or unreadable text gives default parameters.
        /// </summary>
        [Ignore, JsonIgnore]
        public ShortcutParameter ShortcutParameters
        {
            get
            {
                ShortcutParameter p = null;
                if (!string.IsNullOrEmpty(Parameters))
                {
                    try
                    {
                        p = Shared.Serializers.JSON.Deserialize<ShortcutParameter>(Parameters);
                    }
                    catch
                    {
                    }
                }
                return p ?? new ShortcutParameter();
            }
        }
    }
}
