/*
 * Represents one selectable choice of an option, read from a data row; its OptionOfflineId, taken
 * from the row's "optionid" column, is the string ItemDetail.AddChild matches against
 * Option.OptionId. Only Quantity raises PropertyChanged, so a bound view updates for quantity
 * changes alone, and that quantity is neither stored nor serialized.
 */
using System;
using Shared.Serializers;
using Shared.Converters;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.ComponentModel;
using SQLite;

namespace Shared.Ordering.Elements.Auxiliary
{
    public class OptionItem : INotifyPropertyChanged
    { 
        public OptionItem()
        {
        }

        public OptionItem(Dictionary<String, object> row)
        {
            OptionOfflineId = Change.ToString(row, "optionid");
            OptionItemId = Change.ToString(row, "optionitemid");
            Abbrev = Change.ToString(row, "abbrev");
            Description = Change.ToString(row, "description");
        }

        private int quantity;

        public Int64 OptionId { get; set; }
        public String OptionOfflineId { get; set; }
        public String OptionItemId { get; set; }
        public String Abbrev { get; set; }
        public String Description { get; set; }
        public String Value { get; set; }
        [IgnoreAttribute, JsonIgnore]
        public int Quantity
        {
            get { return quantity; }
            set
            {
                // The event fires only on a real change, so setting the same quantity again sends
                // no notification.
                if (quantity != value)
                {
                    quantity = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Quantity"));
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
