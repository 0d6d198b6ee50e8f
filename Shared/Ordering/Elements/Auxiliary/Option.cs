/*
 * Describes one option an item can carry, with a key, a description and the list of choices that
 * belong to it. An option is read from a data row, and its choices are attached afterwards by
 * ItemDetail.AddChild, matched by OptionId. The Parameter string may hold a JSON object whose
 * settings OptionParameter exposes, with fixed defaults whenever that text is missing or
 * unreadable.
 */
using System;
using Shared.Serializers;
using Shared.Converters;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using SQLite;

namespace Shared.Ordering.Elements.Auxiliary
{
    public class Option
    { 
        public Option()
        {
        }

        public Option(String type, String key, String description)
        {
            Type = type;
            Key = key;
            Description = description;
        }

        /// <summary>
        /// Reads an option from a raw data row.
        /// </summary>
        public Option(Dictionary<String, object> row)
        {
            // OptionItems starts as a fresh list; Value is not read from the row, only
            // DefaultValue.
            OptionItems = new List<OptionItem>();
            OptionId = Change.ToString(row, "optionid");
            Type = Change.ToString(row, "type");
            Key = Change.ToString(row, "key");
            Description = Change.ToString(row, "description");
            Required = Change.ToBool (row, "required");
            Popup = Change.ToBool(row, "popup");
            Parameter = Change.ToString(row, "parameter");
            DefaultValue = Change.ToString(row, "defaultvalue");
        }

        public String OptionId { get; set; }
        public String Type { get; set; }
        public String Key { get; set; }
        public String Description { get; set; }
        public Boolean Required { get; set; }
        public Boolean Popup { get; set; }
        public String Parameter { get; set; }
        public String Value { get; set; }
        public String ValueDescription
        {
            get
            {
                // Takes the first choice whose Abbrev equals Value exactly, case included; e.g.
                // Value "L" with a choice ("L", "Large") gives "Large", and no match gives "".
                var optionItem = OptionItems.FirstOrDefault(x => x.Abbrev == Value);
                if (optionItem == null) return "";
                return optionItem.Description;
            }
        }

        [IgnoreAttribute, JsonIgnore]
        public OptionParameter OptionParameter
        {
            get
            {
                // Parses Parameter afresh on every read, and only when the text is wrapped in
                // braces; any parse error is swallowed. A non-null object always comes back, e.g.
                // Parameter "abc" gives all defaults with MinLength -1. Since nothing is cached,
                // changes made to the returned object are lost.
                if (String.IsNullOrEmpty(Parameter) == false && Parameter.StartsWith("{") && Parameter.EndsWith("}"))
                {
                    OptionParameter p = null;
                    try
                    {
                        p = Shared.Serializers.JSON.Deserialize<OptionParameter>(Parameter);
                    }
                    catch
                    {
                    }
                    if (p == null)
                    {          
                        p = new OptionParameter();
                    }
                    return p;
                }
                else
                {
                    return new OptionParameter();
                }
            }
        }

        public string DefaultValue { get; set; }
        /// <summary>
        /// Not a table column; ItemDetail.AddChild appends choices here.
        /// </summary>
        [IgnoreAttribute]
        public List<OptionItem> OptionItems { get; set; } = new List<OptionItem>();

        /// <summary>
        /// The legacy details the option was added to; not stored or serialized, as it points back.
        /// </summary>
        [IgnoreAttribute, JsonIgnore]
        public Shared.Legacy.Objects.ItemDetail ItemDetail { get; set; }
    }

    /// <summary>
    /// Settings read from the JSON in Option.Parameter; these field defaults apply when that text
    /// is absent, not wrapped in braces or unreadable, with MinDecimal and MaxDecimal starting at
    /// the float extremes.
    /// </summary>
    public class OptionParameter
    {
        public DateTime? MinDate = null;
        public DateTime? MaxDate = null;
        public Boolean DefaultToPrevious = false;
        public Int32 MinLength = -1;
        public Int32 MaxLength = -1;
        public String Type = "";
        public String Value = "";
        public float MinDecimal = float.MinValue;
        public float MaxDecimal = float.MaxValue;
        public Int32 OverrideCost = -1;
        public Int32 DisplayField = -1;
        public String DisplayLabel = "";
        public String DisplayColor = "";
        public String Keypads = "";
        public string[] Category = new string[0];
    }
}
