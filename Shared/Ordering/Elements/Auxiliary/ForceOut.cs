namespace Shared.Ordering.Elements.Auxiliary
{
    /// <summary>
    /// A prebooked or reserved quantity of the item, due on a date.
    /// </summary>
    public class ForceOut
    {
        public string Date { get; set; }

        public int Qty { get; set; }
    }
}
