/*
 * A system alert with a type, a message and yes/no option labels; its computed flags read the type
 * without regard to case and are left out of JSON.
 */
using Newtonsoft.Json;

namespace Shared.Ordering.Auxiliary
{
    public class Alert
    {
        public int AlertID { get; set; }

        public string Type { get; set; }

        public string Message { get; set; }

        public string OptionYes { get; set; }

        public string OptionNo { get; set; }

        public bool Bypassed { get; set; }

        /// <summary>
        /// Kept only in memory, since JsonIgnore leaves it out of serialized alerts.
        /// </summary>
        [JsonIgnore]
        public bool Active { get; set; }

        [JsonIgnore]
        public bool AttentionRequired
        {
            get
            {
                // An "error" always needs attention, a "warning" needs it only until Bypassed is
                // set, and any other type never does.
                if (Type.ToLower() == "error")
                {
                    return true;
                }
                if (Type.ToLower() == "warning" && !Bypassed)
                {
                    return true;
                }
                return false;
            }
        }

        [JsonIgnore]
        public bool IsMessage
        {
            get
            {
                if (Type.ToLower() == "message")
                {
                    return true;
                }
                return false;
            }
        }
    }
}
