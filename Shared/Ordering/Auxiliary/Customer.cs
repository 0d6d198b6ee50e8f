/*
 * A customer record read from a row dictionary, with computed text for display and a
 * case-insensitive search across its fields; the SQLite Ignore attribute keeps the computed and
 * child-flag members out of table mapping, and JsonIgnore keeps the display members out of JSON.
 */
using Newtonsoft.Json;
using Shared.Converters;
using SQLite;
using System.Collections.Generic;

namespace Shared.Ordering.Auxiliary
{
    public class Customer
    {
        /// <summary>
        /// Starts at -1 when built with the parameterless constructor; the row constructor
        /// overwrites it with the "htmlfontsize" column.
        /// </summary>
        public double HtmlFontSize { get; set; } = -1;

        public double HtmlTileHeight { get; set; } = -1;

        public Customer()
        {

        }

        /// <summary>
        /// Each property is read from the lowercase column of the same meaning, and the rep comes
        /// from the "repnumber" column.
        /// </summary>
        public Customer(Dictionary<string, object> row)
        {
            Number = Change.ToString(row, "number");
            Name = Change.ToString(row, "name");
            Address = Change.ToString(row, "address");
            City = Change.ToString(row, "city");
            State = Change.ToString(row, "state");
            Zip = Change.ToString(row, "zip");
            Phone = Change.ToString(row, "phone");
            Rep = Change.ToString(row, "repnumber");
            HasChildren = Change.ToBool(row, "haschildren");
            HtmlFontSize = Change.ToDouble(row, "htmlfontsize");
            HtmlTileHeight = Change.ToDouble(row, "htmltileheight");
            HtmlDisplay = Change.ToString(row, "htmldisplay");

            Extra1Label = Change.ToString(row, "extra1label");
            Extra1 = Change.ToString(row, "extra1");
            Extra2Label = Change.ToString(row, "extra2label");
            Extra2 = Change.ToString(row, "extra2");
            Extra3Label = Change.ToString(row, "extra3label");
            Extra3 = Change.ToString(row, "extra3");

        }

        public string Number { get; set; }

        public string Name { get; set; }

        public string Address { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Zip { get; set; }

        public string Phone { get; set; }

        public string Rep { get; set; }

        public string HtmlDisplay { get; set; }

        /// <summary>
        /// SQLite's Ignore attribute leaves this flag out of the stored table, so it exists only on
        /// customers built from a row in memory.
        /// </summary>
        [Ignore]
        public bool HasChildren { get; set; }

        public string Extra1Label { get; set; }

        public string Extra1 { get; set; }

        /// <summary>
        /// Returns Extra1 only when it has a label, so an unlabeled value gives "" even when Extra1
        /// holds text.
        /// </summary>
        [JsonIgnore]
        public string Extra1Display
        {
            get
            {
                if (string.IsNullOrEmpty(Extra1Label))
                {
                    return "";
                }
                return Extra1;
            }
        }

        public string Extra2Label { get; set; }

        public string Extra2 { get; set; }

        /// <summary>
        /// Same rule as Extra1Display: the value is returned only when Extra2Label is non-empty.
        /// </summary>
        [JsonIgnore]
        public string Extra2Display
        {
            get
            {
                if (string.IsNullOrEmpty(Extra2Label))
                {
                    return "";
                }
                return Extra2;
            }
        }

        public string Extra3Label { get; set; }

        public string Extra3 { get; set; }

        /// <summary>
        /// Same rule as Extra1Display: the value is returned only when Extra3Label is non-empty.
        /// </summary>
        [JsonIgnore]
        public string Extra3Display
        {
            get
            {
                if (string.IsNullOrEmpty(Extra3Label))
                {
                    return "";
                }
                return Extra3;
            }
        }

        /// <summary>
        /// Built on each read and never stored or serialized; City "Austin", State "TX" and Zip
        /// "78701" give "Austin, TX 78701".
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public string Location
        {
            get
            {
                return City + ", " + State + " " + Zip;
            }
        }

        /// <summary>
        /// Number "1042" with Name "Corner Store" gives "1042 - Corner Store"; with an empty or
        /// null name it is just "1042".
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public string DisplayName
        {
            get
            {
                if (string.IsNullOrEmpty(Name))
                {
                    return Number;
                }
                return Number + " - " + Name;
            }
        }

        /// <summary>
        /// Lowercases the term and each field, then tests for a substring in order: Number, Name,
        /// Address, City, State, Zip, Phone and the three extras. It returns true at the first hit,
        /// so "aus" matches City "Austin". Rep, HtmlDisplay and the extra labels are not searched.
        /// </summary>
        public bool MatchesSearchTerm(string search)
        {
            if (Number.ToLower().Contains(search.ToLower()))
            {
                return true;
            }
            if (Name.ToLower().Contains(search.ToLower()))
            {
                return true;
            }
            if (Address.ToLower().Contains(search.ToLower()))
            {
                return true;
            }
            if (City.ToLower().Contains(search.ToLower()))
            {
                return true;
            }
            if (State.ToLower().Contains(search.ToLower()))
            {
                return true;
            }
            if (Zip.ToLower().Contains(search.ToLower()))
            {
                return true;
            }
            if (Phone.ToLower().Contains(search.ToLower()))
            {
                return true;
            }
            if (Extra1.ToLower().Contains(search.ToLower()))
            {
                return true;
            }
            if (Extra2.ToLower().Contains(search.ToLower()))
            {
                return true;
            }
            if (Extra3.ToLower().Contains(search.ToLower()))
            {
                return true;
            }

            return false;
        }
    }
}
