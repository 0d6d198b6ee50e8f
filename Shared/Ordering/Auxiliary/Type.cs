namespace Shared.Ordering.Auxiliary
{
    /// <summary>
    /// An order type chosen for a header: the prompt's key and the chosen entry.
    /// </summary>
    public class Type
    {
        public Type()
        {
        }

        public Type(string key, string value, string description, bool allowOnlyOne)
        {
            Key = key;
            Value = value;
            Description = description;
            AllowOnlyOne = allowOnlyOne;
        }

        public string Key { get; set; }

        public string Value { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Only one open header of this type is allowed.
        /// </summary>
        public bool AllowOnlyOne { get; set; }
    }
}
