/*
 * Holds one order type that can be chosen, as read from JSON. Backcolor turns the Color text into
 * a Xamarin.Forms color, and JsonIgnore keeps Backcolor itself out of JSON.
 */
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Shared.WebApi.Objects
{
    /// <summary>
    /// An order type to choose; HasChildren means another type level follows it.
    /// </summary>
    public class TypePromptItem
    {
        public string Abbrev { get; set; }

        public string Description { get; set; }

        public bool AllowOnlyOne { get; set; }

        public bool HasChildren { get; set; }

        public string Color { get; set; }

        [JsonIgnore]
        public Color Backcolor
        {
            get
            {
                // Empty or null Color text gives Transparent. Any other text is parsed by the
                // Forms color converter, which throws on text it cannot read.
                if (!string.IsNullOrEmpty(Color))
                    return (Color)new ColorTypeConverter().ConvertFromInvariantString(Color);
                return Xamarin.Forms.Color.Transparent;
            }
        }
    }
}
