using Shared.Ordering.Elements.Auxiliary;

namespace Shared.Legacy.Objects
{
    /// <summary>
    /// The value a legacy item holds for one of its options.
    /// </summary>
    public class OptionResult
    {
        public OptionResult(Option option)
        {
            Key = option.Key;
        }

        public string Key { get; set; }

        public string Value { get; set; }
    }
}
