using System.Collections.Generic;

namespace Shared.Ordering.Filters
{
    /// <summary>
    /// One level of the check-in filter tree: its entries, and the entry chosen to go deeper.
    /// </summary>
    public class CheckInFilter
    {
        public string Value { get; set; } = "";

        public List<CheckInFilterItem> Items { get; set; } = new List<CheckInFilterItem>();
    }
}
