namespace Shared.Ordering.Elements.Auxiliary
{
    /// <summary>
    /// An item the item is made of, with up to three figures about it (e.g. how much of it).
    /// </summary>
    public class Component
    {
        public string ItemNumber { get; set; }

        public string Description { get; set; }

        public string Value1 { get; set; }

        public string Value2 { get; set; }

        public string Value3 { get; set; }
    }
}
