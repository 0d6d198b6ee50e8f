/*
 * A category set's id and description, built empty or read from a row dictionary keyed by column
 * name.
 */
using Shared.Converters;
using System.Collections.Generic;

namespace Shared.Ordering.Auxiliary
{
    public class CategorySet
    {
        public CategorySet()
        {

        }

        public CategorySet(Dictionary<string, object> row)
        {
            ID = Change.ToInt32(row, "id");
            Description = Change.ToString(row, "description");
        }

        public int ID { get; set; }

        public string Description { get; set; }
    }
}
