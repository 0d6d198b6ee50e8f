/*
 * Wraps a header's list of key/value parameters and turns each setting the ordering screens need
 * into a typed property. Every property goes through find and then a string, bool or int reader,
 * which gives the property's own default when the key is missing. Nothing is cached, so each read
 * searches the list again. The list is held by reference, so changes the caller makes to it show
 * up in later reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Shared.Converters;
using Shared.Ordering.Enums;
using Xamarin.Forms;

namespace Shared.Ordering.Auxiliary
{
    /// <summary>
    /// Reads a header's parameters by key, without regard to case; a missing parameter gives the
    /// default named here. Flags are "1"/"0" or "true"/"false".
    /// </summary>
    public class ParameterReader
    {
        List<Parameter> parameters;

        public ParameterReader() : this(null)
        {
        }

        public ParameterReader(List<Parameter> parameters)
        {
            // A null list becomes an empty one, so find never has to check for null.
            this.parameters = parameters ?? new List<Parameter>();
        }

        /// <summary>
        /// Only the stored key is lowered, so the key argument must already be lower case. With
        /// duplicate keys the first match wins, and entries with a null key are skipped.
        /// </summary>
        Parameter find(string key)
        {
            return parameters.FirstOrDefault(x => x.Key != null && x.Key.ToLower() == key);
        }

        string getString(string key, string defaultValue)
        {
            var parameter = find(key);
            // A parameter that is present but has a null value also gives the default; e.g.
            // "backcolor" with a null Value reads as "".
            return parameter == null || parameter.Value == null ? defaultValue : parameter.Value;
        }

        bool getBool(string key, bool defaultValue)
        {
            var parameter = find(key);
            if (parameter == null)
            {
                return defaultValue;
            }
            // Change.ToBool reads from a row, so the value is wrapped in a one-entry dictionary
            // under the same key.
            return Change.ToBool(new Dictionary<string, object>() { { key, parameter.Value } }, key);
        }

        int getInt(string key, int defaultValue)
        {
            var parameter = find(key);
            // Unlike getString, a parameter that is present is always converted, even when its
            // value is null.
            return parameter == null ? defaultValue : Change.ToInt32(parameter.Value);
        }

        /// <summary>
        /// "survey", "ar", "par", "par build", ... (spaces and case ignored); anything else is a
        /// standard order.
        /// </summary>
        public TypeOfHeader TypeOfHeader
        {
            get
            {
                TypeOfHeader type;
                // Spaces are stripped and case is ignored before matching an enum name, so "PAR
                // Build" becomes "PARBuild". A missing key gives "", which fails to parse and
                // falls through to Standard.
                if (Enum.TryParse(getString("header type", "").Replace(" ", ""), true, out type))
                {
                    return type;
                }
                return TypeOfHeader.Standard;
            }
        }

        public string TypeOfTile => getString("type of tile", "standard");

        /// <summary>
        /// The order checks in a delivery: its "header type" is "checkin".
        /// </summary>
        public bool IsCheckIn => getString("header type", "").ToLower() == "checkin";

        public bool IsTemporaryOrder => getBool("temporary", false);

        public bool HasCustomHeader => getBool("custom header", false);

        public Color Backcolor
        {
            get
            {
                var color = getString("backcolor", "");
                // Only an empty or missing value gives Color.Default; any other text goes to
                // Color.FromHex unchanged.
                return color == "" ? Color.Default : Color.FromHex(color);
            }
        }

        /// <summary>
        /// The height is read as a whole number and then widened to double.
        /// </summary>
        public double TileHeight => getInt("tile height", 100);

        public int ListColumnCount => getInt("list column count", 1);

        public bool AllowFavorites => getBool("allow favorites", false);

        public bool AllowLists => getBool("allow lists", false);

        public bool AllowSearch => getBool("allow search", false);

        public bool AllowMultipleItemInstances => getBool("allow multiple item instances", false);

        public bool AllowQtyEdit => getBool("allow qty edit", true);

        public bool MultipleItemPopup => getBool("multiple item popup", true);

        public bool QueuedLookup => getBool("queued lookup", false);

        public bool PopUpCamera => getBool("camera popup", false);

        public bool ShowBaseSendButton => getBool("show send button", true);

        public string EntryKeypadType => getString("entry keypad type", "numeric");

        public bool EntryKeypadPopup => getBool("entry keypad popup", false);

        public bool EntryKeypadAfterEntry => getBool("entry keypad after entry", false);

        /// <summary>
        /// Numbers keyed right after a line, up to this many digits, set its quantity; 0 turns
        /// this off.
        /// </summary>
        public int EntryAsQtyLength => getInt("entry as qty length", 0);

        public bool EnableLabelPrinting => getBool("label printing", false);

        public bool EnableReceiptPrinting => getBool("receipt printing", false);

        public bool EnableAnyPrinting => EnableLabelPrinting || EnableReceiptPrinting;

        public int PrintingDelayMillis => getInt("printing delay", 800);

        public bool ARRestrictInvoicePayment => getBool("ar restrict invoice payment", false);

        public bool ARClearInvoicePaymentsOnEdit => getBool("ar clear invoice payments on edit", false);
    }
}
