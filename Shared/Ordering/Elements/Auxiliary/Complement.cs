namespace Shared.Ordering.Elements.Auxiliary
{
    /// <summary>
    /// An item suggested to go with the item.
    /// </summary>
    public class Complement
    {
        public string ItemNumber { get; set; }

        public string Description { get; set; }
    }
}
