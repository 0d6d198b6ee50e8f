using Newtonsoft.Json;
using SQLite;

namespace Shared.Ordering.Auxiliary
{
    /// <summary>
    /// A question the header asks (checkbox, text, date, signature, ...); Value holds the answer.
    /// </summary>
    public class Instruction
    {
        public string Key { get; set; }

        public string Type { get; set; }

        public string Description { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// The header cannot be sent until this is answered.
        /// </summary>
        public bool Required { get; set; }

        /// <summary>
        /// Unanswered, the header shows a warning.
        /// </summary>
        public bool Warning { get; set; }

        public string Parameter { get; set; }

        /// <summary>
        /// A checkbox is answered only when ticked ("1"); any other kind once it has a value.
        /// </summary>
        [Ignore, JsonIgnore]
        public bool Answered => (Type ?? "").ToLower() == "checkbox" ? Value == "1" : !string.IsNullOrEmpty(Value);

        public class Parameters
        {
            public string ButtonMessage = "";
            public string Url = "";
        }

        /// <summary>
        /// Parsed from Parameter on every read; empty or unreadable text gives defaults.
        /// </summary>
        [Ignore, JsonIgnore]
        public Parameters InstructionParameter
        {
            get
            {
                Parameters p = null;
                if (!string.IsNullOrEmpty(Parameter))
                {
                    try
                    {
                        p = Shared.Serializers.JSON.Deserialize<Parameters>(Parameter);
                    }
                    catch
                    {
                    }
                }
                return p ?? new Parameters();
            }
        }
    }
}
