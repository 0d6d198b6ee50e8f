/*
 * An AR's open invoice, stored in its own table and tied to its AR by ParentID; AR.Initialize
 * links each loaded payment back to the AR through the AR property.
 */
using Newtonsoft.Json;
using Shared.Data;
using Shared.Ordering.Headers;
using SQLite;

namespace Shared.Ordering.Elements
{
    /// <summary>
    /// One open invoice of an AR and the amount paid on it.
    /// </summary>
    public class Payment : Record
    {
        public int ParentID { get; set; }

        public string Number { get; set; }

        public string Date { get; set; }

        public string Description { get; set; }

        public float Total { get; set; }

        public float Paid { get; set; }

        public bool Selected { get; set; }

        public bool Deleted { get; set; }

        [Ignore, JsonIgnore]
        public string NumberDisplay
        {
            get { return "#" + Number; }
        }

        /// <summary>
        /// Neither stored nor serialized, so after loading it stays null until AR.Initialize sets
        /// it.
        /// </summary>
        [Ignore, JsonIgnore]
        public AR AR { get; set; }
    }
}
