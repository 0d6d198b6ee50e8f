using System.ComponentModel;
using Newtonsoft.Json;

namespace Shared.Ordering.Elements.Auxiliary
{
    /// <summary>
    /// One labelled value an item shows on its tile, with an optional colour.
    /// </summary>
    public class Display : INotifyPropertyChanged
    {
        public Display()
        {
        }

        public Display(string field, string value, string color)
        {
            Field = field;
            Value = value;
            Color = color;
        }

        public string Field { get; set; }

        public string Value { get; set; }

        public string Color { get; set; }

        /// <summary>
        /// The legacy details this display belongs to; not serialized, as it points back.
        /// </summary>
        [JsonIgnore]
        public Shared.Legacy.Objects.ItemDetail ItemDetail { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
