namespace Shared.Ordering.Filters
{
    /// <summary>
    /// An entry of the check-in filter; items whose details carry its Abbrev belong to it, and
    /// "*" stands for all.
    /// </summary>
    public class CheckInFilterItem
    {
        public string Abbrev { get; set; }

        public string Description { get; set; }
    }
}
