/*
 * A label and value pair, set through its properties or both at once by the two-argument
 * constructor.
 */
namespace Shared.Ordering.Auxiliary
{
    public class Detail
    {
        public string Label { get; set; }

        public string Value { get; set; }

        public Detail()
        {
        }

        public Detail(string label, string value)
        {
            Label = label;
            Value = value;
        }
    }
}
