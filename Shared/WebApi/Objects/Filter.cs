using System.Collections.Generic;
using Shared.Ordering.Auxiliary;

namespace Shared.WebApi.Objects
{
    /// <summary>
    /// Which items an item search asks for: those of the last category in the path, plus the
    /// item numbers listed in Items.
    /// </summary>
    public class Filter
    {
        public Filter()
        {
        }

        public Filter(List<Category> categories)
        {
            Categories.AddRange(categories);
        }

        public List<Category> Categories { get; set; } = new List<Category>();

        public List<string> Items { get; set; } = new List<string>();
    }
}
