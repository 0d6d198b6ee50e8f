namespace Shared.Ordering.Auxiliary
{
    /// <summary>
    /// A line of the totals screen: a label and a text with placeholders, in a section.
    /// </summary>
    public class Total
    {
        public string Section { get; set; }

        public string Label { get; set; }

        public string Value { get; set; }
    }
}
