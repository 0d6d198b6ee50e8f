/*
 * A customer group read from a row dictionary, whose color text is turned into a Xamarin.Forms
 * Color for display; HasChildren is kept out of SQLite table mapping.
 */
using Shared.Extensions;
using SQLite;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Shared.Ordering.Auxiliary
{
    public class Group
    {
        public Group()
        {

        }

        public Group(Dictionary<string, object> row)
        {
            // Reads the dictionary's indexer directly, so a row without an "id", "description" or
            // "color" key throws; a null description or color becomes "".
            ID = Convert.ToInt32(row["id"]);
            Description = row["description"] != null ? row["description"].ToString() : "";
            Color = row["color"] != null ? row["color"].ToString() : "";
            HasChildren = row.GetAsBool("haschildren");
        }

        public int ID { get; set; }

        public string Description { get; set; }

        public string Color { get; set; }

        [Ignore]
        public bool HasChildren { get; set; }

        /// <summary>
        /// Parses the color text with Xamarin's ColorTypeConverter, which takes hex such as
        /// "#FF0000" or a named color; null or empty text gives a fully transparent color.
        /// </summary>
        public Color BackColor
        {
            get
            {
                if (Color != null && Color != "")
                {
                    return (Color)new ColorTypeConverter().ConvertFromInvariantString(Color);
                }
                return new Color(0, 0, 0, 0);
            }
        }
    }
}
