namespace Shared.Ordering.Elements.Auxiliary
{
    /// <summary>
    /// An item the item is made of, with how much of it.
    /// </summary>
    public class Component
    {
        public string ItemNumber { get; set; }

        public string Description { get; set; }

        public string Value { get; set; }
    }
}
