namespace Shared.Legacy.Structs
{
    /// <summary>
    /// One of an item's three units of measure.
    /// </summary>
    public struct UOMDetail
    {
        public string Description { get; set; }

        public int RetailCount { get; set; }

        /// <summary>
        /// The unit has a name.
        /// </summary>
        public bool Exists { get; set; }

        public bool Allowed { get; set; }
    }
}
