/*
 * Models one orderable item as a flat record read from a data row, with three unit-of-measure
 * slots that each hold a count, minimum, allowed flag, price, cost and savings. Child collections
 * (force-outs, quantity breaks, history, components, options, display entries, images,
 * complements) are kept as JSON strings in the *Blob properties, which JSON input fills through
 * write-only Json* setters. Each *List getter parses its blob once on first access and caches the
 * result, so later blob changes do not reach a list that is already parsed. AddChild appends
 * children to the cached lists; SerializeChildren then writes seven of them back to their blobs,
 * and OptionHelper.Reblob does so for options alone.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shared.Converters;
using Shared.ServiceInterfaces;
using Shared.Serializers;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace Shared.Ordering.Elements.Auxiliary
{
    public class ItemDetail
    {
        public ItemDetail()
        {
        }

        /// <summary>
        /// Copies each field from the row under its lowercase key. MaximumQty, ListId,
        /// SquareDisplayFields and every blob except DisplayBlob are left untouched here, so they
        /// keep their defaults.
        /// </summary>
        public ItemDetail(Dictionary<String, object> row)
        {
            this.ItemLookupId = Change.ToString(row, "itemid");
            this.Number = Change.ToString(row, "item");
            this.Description = Change.ToString(row, "description");
            this.DefaultUOM = Change.ToInt32(row, "defaultuom");
            this.DefaultQty = Change.ToDouble(row, "defaultqty");
            this.Substitute = Change.ToString(row, "substitute");
            this.UOM1 = Change.ToString(row, "uom1");
            this.UOM2 = Change.ToString(row, "uom2");
            this.UOM3 = Change.ToString(row, "uom3");
            this.UPC1 = Change.ToString(row, "upc1");
            this.UPC2 = Change.ToString(row, "upc2");
            this.UPC3 = Change.ToString(row, "upc3");
            this.UPC4 = Change.ToString(row, "upc4");
            this.Pack = Change.ToString(row, "pack");
            this.Size = Change.ToString(row, "size");
            this.RetailCount1 = Change.ToInt32(row, "retailcount1");
            this.RetailCount2 = Change.ToInt32(row, "retailcount2");
            this.RetailCount3 = Change.ToInt32(row, "retailcount3");
            this.MinimumQty1 = Change.ToDouble(row, "minimumqty1");
            this.MinimumQty2 = Change.ToDouble(row, "minimumqty2");
            this.MinimumQty3 = Change.ToDouble(row, "minimumqty3");
            this.AllowedUOM1 = Change.ToBool(row, "alloweduom1");
            this.AllowedUOM2 = Change.ToBool(row, "alloweduom2");
            this.AllowedUOM3 = Change.ToBool(row, "alloweduom3");
            // Only these two flags are guarded by a key check, so a row without them keeps the
            // true defaults instead of whatever the converter returns for a missing key.
            if (row.ContainsKey("allowtagprint"))
            {
                this.AllowTagPrint = Change.ToBool(row, "allowtagprint");
            }
            if (row.ContainsKey("allowreceiptprint"))
            {
                this.AllowReceiptPrint = Change.ToBool(row, "allowreceiptprint");
            }
            this.SRP1 = Change.ToFloat(row, "srp1");
            this.SRP2 = Change.ToFloat(row, "srp2");
            this.SRP3 = Change.ToFloat(row, "srp3");
            this.Cost1 = Change.ToFloat(row, "cost1");
            this.Cost2 = Change.ToFloat(row, "cost2");
            this.Cost3 = Change.ToFloat(row, "cost3");
            this.Savings1 = Change.ToFloat(row, "savings1");
            this.Savings2 = Change.ToFloat(row, "savings2");
            this.Savings3 = Change.ToFloat(row, "savings3");
            this.QOH = Change.ToInt32(row, "qoh");
            this.ParQty = Change.ToInt32(row, "parqty");
            this.ParDivisor = Change.ToInt32(row, "pardivisor");
            this.Percent = Change.ToDouble(row, "percent");
            this.TotalGroupId = Change.ToString(row, "totalgroupid");
            this.TotalGroupDescription = Change.ToString(row, "totalgroupdescription");
            this.GroupId = Change.ToString(row, "groupid");
            this.GroupDescription = Change.ToString(row, "groupdescription");
            this.Guaranteed = Change.ToBool(row, "guaranteed");
            this.Favorite = Change.ToBool(row, "favorite");
            this.IsOrderable = Change.ToBool(row, "isorderable");
            this.PopUpDetail = Change.ToBool(row, "popupdetail");
            this.Thumbnail = Change.ToString(row, "thumbnail");
            this.HtmlFontSize = Change.ToDouble(row, "htmlfontsize");
            this.HtmlDisplay = Change.ToString(row, "htmldisplay");
            this.WatermarkText = Change.ToString(row, "watermarktext");
            this.WatermarkColor = Change.ToString(row, "watermarkcolor");
            this.Color = Change.ToString(row, "color");
            this.Audio = Change.ToString(row, "audio");
            this.CheckInQty = Change.ToInt32(row, "checkinqty");
            this.CheckInFilter = Change.ToString(row, "checkinfilter");
            this.PrintField1 = Change.ToString(row, "printfield1");
            this.PrintField2 = Change.ToString(row, "printfield2");
            this.PrintField3 = Change.ToString(row, "printfield3");
            this.PrintField4 = Change.ToString(row, "printfield4");
            this.PrintField5 = Change.ToString(row, "printfield5");
            this.ExtraField1 = Change.ToString(row, "extrafield1");
            this.ExtraField2 = Change.ToString(row, "extrafield2");
            this.ExtraField3 = Change.ToString(row, "extrafield3");
            this.ExtraField4 = Change.ToString(row, "extrafield4");
            this.ExtraField5 = Change.ToString(row, "extrafield5");
            this.ActionLink1 = Change.ToString(row, "actionlink1");
            this.ActionLink2 = Change.ToString(row, "actionlink2");
            this.ActionLink3 = Change.ToString(row, "actionlink3");

            // Builds one Display per key that starts with "display" in any case; Substring(7)
            // drops that seven-letter prefix, and the rest is the suffix used to find the matching
            // value and color columns. Example: keys "display2", "value2" and "color2" give one
            // entry whose label, value and color come from those three columns. A key that is
            // exactly "display" pairs with "value" and "color", the same "color" column that also
            // fills Color. The order of the list follows the dictionary's key enumeration.
            displayList = new List<Display>();
            foreach (var key in row.Keys.Where(x => x.ToLower().StartsWith("display")).ToList())
            {
                var displayLabel = Change.ToString(row, key);
                var displayValue = Change.ToString(row, "value" + key.Substring(7));
                var displayColor = Change.ToString(row, "color" + key.Substring(7));
                var display = new Display(displayLabel, displayValue, displayColor);
                displayList.Add(display);
            }
            // Because displayList is already set, DisplayList returns this same list without
            // parsing the blob written here.
            DisplayBlob = Shared.Serializers.JSON.Serialize(displayList);
        }

        /// <summary>
        /// Rewrites each space outside angle brackets as "&amp;nbsp;", counting up on '&lt;' and
        /// down on '&gt;' to tell whether it is inside a tag; null or empty input gives "".
        /// Example: "a &lt;b&gt;c d&lt;/b&gt;" becomes
        /// "a&amp;nbsp;&lt;b&gt;c&amp;nbsp;d&lt;/b&gt;", while the space inside "&lt;b class&gt;"
        /// stays as it is. A '&gt;' with no earlier '&lt;' takes the count below zero, and spaces
        /// then stay unchanged until a later '&lt;' brings it back to zero.
        /// </summary>
        private string adjustHtmlString(string input)
        {
            string html = input;

            if (String.IsNullOrEmpty(html))
            {
                return "";
            }

            int openTagCount=0;

            // Define a StringBuilder to hold the adjusted string.
            StringBuilder adjustedHtml = new StringBuilder();

            // Iterate through the characters in the input string.
            foreach (char c in html)
            {
                string ch = c.ToString();

                if (c == '<')
                {
                    ++openTagCount;
                }
                else if (c=='>')
                {
                    --openTagCount;
                }
                
                // Only the space character is matched, so tabs and newlines pass through unchanged
                // even outside tags.
                if (ch == " " && openTagCount==0)
                {
                    ch = "&nbsp;";
                }

                adjustedHtml.Append(ch);
            }

            return adjustedHtml.ToString();
        }


        /// <summary>
        /// The SQLite Ignore attribute keeps this out of the table while JSON still carries it,
        /// unlike the members below that are also marked JsonIgnore.
        /// </summary>
        [IgnoreAttribute]
        public String ItemLookupId { get; set; } = "";
        public String Number { get; set; }
        public String Description { get; set; }
        public String Substitute { get; set; } = "";

        [JsonIgnore, IgnoreAttribute]
        public bool HasSubstitute
        {
            // Substitute defaults to "", so an object built without a row reports false.
            get { return string.IsNullOrEmpty(Substitute) == false; }
        }

        [JsonIgnore, IgnoreAttribute]
        public bool HasComponents
        {
            // Reading ComponentList parses ComponentBlob on first use and never yields null, so
            // this is false only when there are no components.
            get { return ComponentList != null && ComponentList.Count > 0; }
        }

        public Int32 DefaultUOM { get; set; }
        public Double DefaultQty { get; set; }

        /// <summary>
        /// Picks the cost of the slot named by DefaultUOM: with DefaultUOM 2 and Cost2 4.5 it
        /// returns 4.5, and any other value, such as 0, returns 0.
        /// </summary>
        [JsonIgnore, IgnoreAttribute]
        public float DefaultCost
        {
            get
            {
                var returnValue = 0F;
                switch (DefaultUOM)
                {
                    case 1:
                        returnValue = Cost1;
                        break;
                    case 2:
                        returnValue = Cost2;
                        break;
                    case 3:
                        returnValue = Cost3;
                        break;
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Slot 1 of three parallel unit-of-measure groups; the fields ending in 1, 2 or 3 belong
        /// together, and DefaultUOM selects one group by its number.
        /// </summary>
        public String UOM1 { get; set; } = "";
        public Int32 RetailCount1 { get; set; }
        public Double MinimumQty1 { get; set; }
        public Boolean AllowedUOM1 { get; set; }
        public float SRP1 { get; set; }
        public float Cost1 { get; set; }
        public float Savings1 { get; set; }

        public String UOM2 { get; set; } = "";
        public Int32 RetailCount2 { get; set; }
        public Double MinimumQty2 { get; set; }
        public Boolean AllowedUOM2 { get; set; }
        public float SRP2 { get; set; }
        public float Cost2 { get; set; }
        public float Savings2 { get; set; }

        public String UOM3 { get; set; } = "";
        public Int32 RetailCount3 { get; set; }
        public Double MinimumQty3 { get; set; }
        public Boolean AllowedUOM3 { get; set; }
        public float SRP3 { get; set; }
        public float Cost3 { get; set; }
        public float Savings3 { get; set; }

        /// <summary>
        /// The row constructor does not read this, so it stays 0 unless assigned.
        /// </summary>
        public Double MaximumQty { get; set; }

        /// <summary>
        /// MatchesSearchString checks each of these four codes when it is non-empty.
        /// </summary>
        public String UPC1 { get; set; } = "";
        public String UPC2 { get; set; } = "";
        public String UPC3 { get; set; } = "";
        public String UPC4 { get; set; } = "";

        public String Pack { get; set; } = "";
        public String Size { get; set; } = "";

        public String PrintField1 { get; set; } = "";
        public String PrintField2 { get; set; } = "";
        public String PrintField3 { get; set; } = "";
        public String PrintField4 { get; set; } = "";
        public String PrintField5 { get; set; } = "";

        public String ExtraField1 { get; set; } = "";
        public String ExtraField2 { get; set; } = "";
        public String ExtraField3 { get; set; } = "";
        public String ExtraField4 { get; set; } = "";
        public String ExtraField5 { get; set; } = "";
        
        public String ActionLink1 { get; set; } = "";
        public String ActionLink2 { get; set; } = "";
        public String ActionLink3 { get; set; } = "";

        public String TotalGroupId { get; set; } = "";
        public String TotalGroupDescription { get; set; } = "";
        public String GroupId { get; set; } = "";
        public String GroupDescription { get; set; } = "";

        /// <summary>
        /// These -1 and 1 values hold only for objects built without a row; the row constructor
        /// overwrites all four with converted column values, and likewise CheckInQty and
        /// HtmlFontSize below.
        /// </summary>
        public Int32 QOH { get; set; } = -1;
        public Int32 ParQty { get; set; } = -1;
        public Int32 ParDivisor { get; set; } = 1;
        public Double Percent { get; set; } = -1;
        public Boolean Guaranteed { get; set; }
        public Boolean Favorite { get; set; }
        public Boolean IsOrderable { get; set; }
        public Boolean PopUpDetail { get; set; }
        /// <summary>
        /// These defaults survive the row constructor whenever the row lacks the matching key.
        /// </summary>
        public Boolean AllowTagPrint { get; set; } = true;
        public Boolean AllowReceiptPrint { get; set; } = true;

        public String WatermarkText { get; set; }
        public String WatermarkColor { get; set; }
        public String Color { get; set; }
        public String Audio { get; set; }

        public Int32 CheckInQty { get; set; } = -1;
        public String CheckInFilter { get; set; } = "";

        public Double HtmlFontSize { get; set; } = -1;
        public String HtmlDisplay { get; set; }
        public String Thumbnail { get; set; }

        /// <summary>
        /// Neither stored nor serialized and not filled by the row constructor; it starts as an
        /// empty array so callers can loop over it without a null check.
        /// </summary>
        [IgnoreAttribute, JsonIgnore]
        public int[] SquareDisplayFields { get; set; } = new int[0];

        [JsonIgnore, IgnoreAttribute]
        public bool ThumbnailExists
        {
            get
            {
                if (string.IsNullOrEmpty(Thumbnail) == true)
                {
                    return false;
                }
                return true;
            }
        }

        [JsonIgnore, IgnoreAttribute]
        public string ThumbnailLink
        {
            get
            {
                if (string.IsNullOrEmpty(Thumbnail) == true)
                {
                    return null;
                }
                else
                {
                    // A "{local}" token is replaced with the path of the globally registered
                    // IFileSystem service, fetched on every read; e.g. "{local}/a.png" with path
                    // "/data" becomes "/data/a.png". Any other non-empty value is returned
                    // unchanged.
                    if (Thumbnail.Contains("{local}"))
                    {
                        var path = DependencyService.Get<IFileSystem>(DependencyFetchTarget.GlobalInstance).Path;
                        return Thumbnail.Replace("{local}", path);
                    }
                    else
                    {
                        return Thumbnail;
                    }
                }
            }
        }

        [JsonIgnore, IgnoreAttribute]
        public bool ImageExists
        {
            get
            {
                // Both checks are needed, since a non-empty blob can still yield an empty list.
                if (String.IsNullOrEmpty(ImageBlob) == true)
                {
                    return false;
                }
                else if (ImageList.Count == 0)
                {
                    return false;
                }
                return true;
            }
        }

        [JsonIgnore, IgnoreAttribute]
        public string ImageLink
        {
            get
            {
                // Only null is checked here; an empty blob falls through to ImageList, which is
                // then empty, so the result is "" either way. Otherwise the link is the first
                // image's FileName.
                if (ImageBlob == null)
                {
                    return "";
                }
                else if (ImageList.Count == 0)
                {
                    return "";
                }
                return ImageList[0].FileName;
            }
        }


        /// <summary>
        /// Write-only receiver for the "ForceOuts" array in incoming JSON: the array is kept as
        /// compact text in ForceOutBlob, the form held in the table. The other Json* setters below
        /// follow the same pattern for their own array names and blobs. Setting one after the
        /// matching list has been read does not refresh that cached list.
        /// </summary>
        [IgnoreAttribute, JsonProperty(PropertyName = "ForceOuts")]
        public JArray JsonForceOuts
        {
            set
            {
                ForceOutBlob = value.ToString(Formatting.None);
            }
        }
        public String ForceOutBlob { get; set; }

        [IgnoreAttribute, JsonProperty(PropertyName = "QuantityBreaks")]
        public JArray JsonQuantityBreaks
        {
            set
            {
                QuantityBreakBlob = value.ToString(Formatting.None);
            }
        }
        public String QuantityBreakBlob { get; set; }

        [IgnoreAttribute, JsonProperty(PropertyName = "History")]
        public JArray JsonHistory
        {
            set
            {
                HistoryBlob = value.ToString(Formatting.None);
            }
        }
        public String HistoryBlob { get; set; }

        [IgnoreAttribute, JsonProperty(PropertyName = "Components")]
        public JArray JsonComponents
        {
            set
            {
                ComponentBlob = value.ToString(Formatting.None);
            }
        }
        public String ComponentBlob { get; set; }

        [IgnoreAttribute, JsonProperty(PropertyName = "Options")]
        public JArray JsonOptions
        {
            set
            {
                OptionBlob = value.ToString(Formatting.None);
            }
        }
        public String OptionBlob { get; set; }

        [IgnoreAttribute, JsonProperty(PropertyName = "Display")]
        public JArray JsonDisplay
        {
            set
            {
                DisplayBlob = value.ToString(Formatting.None);
            }
        }
        public String DisplayBlob { get; set; }

        [IgnoreAttribute, JsonProperty(PropertyName = "Images")]
        public JArray JsonImages
        {
            set
            {
                ImageBlob = value.ToString(Formatting.None);
            }
        }
        public String ImageBlob { get; set; }

        [IgnoreAttribute, JsonProperty(PropertyName = "Complement")]
        public JArray JsonComplement
        {
            set
            {
                ComplementBlob = value.ToString(Formatting.None);
            }
        }
        public String ComplementBlob { get; set; }

        [JsonIgnore, IgnoreAttribute]
        public List<ForceOut> ForceOutList
        {
            get
            {
                // Parses ForceOutBlob on first read and caches it; an empty blob and a null parse
                // result both give an empty list, so the getter never returns null. Edits to the
                // list stay in memory until SerializeChildren writes it back. The lists below use
                // the same lazy pattern.
                if (forceOutList == null)
                {
                    if (String.IsNullOrEmpty(ForceOutBlob) == true)
                    {
                        forceOutList = new List<ForceOut>();
                    }
                    else
                    {
                        forceOutList = Shared.Serializers.JSON.Deserialize<List<ForceOut>>(ForceOutBlob);
                        if (forceOutList == null)
                        {
                            forceOutList = new List<ForceOut>();
                        }
                    }
                }
                return forceOutList;
            }
        }
        private List<ForceOut> forceOutList;

        [JsonIgnore, IgnoreAttribute]
        public List<QuantityBreak> QuantityBreakList
        {
            get
            {
                if (quantityBreakList == null)
                {
                    if (String.IsNullOrEmpty(QuantityBreakBlob) == true)
                    {
                        quantityBreakList = new List<QuantityBreak>();
                    }
                    else
                    {
                        quantityBreakList = Shared.Serializers.JSON.Deserialize<List<QuantityBreak>>(QuantityBreakBlob);
                        if (quantityBreakList == null)
                        {
                            quantityBreakList = new List<QuantityBreak>();
                        }
                    }
                }
                return quantityBreakList;
            }
        }
        private List<QuantityBreak> quantityBreakList;


        [JsonIgnore, IgnoreAttribute]
        public List<History> HistoryList
        {
            get
            {
                if (historyList == null)
                {
                    if (String.IsNullOrEmpty(HistoryBlob) == true)
                    {
                        historyList = new List<History>();
                    }
                    else
                    {
                        historyList = Shared.Serializers.JSON.Deserialize<List<History>>(HistoryBlob);
                        if (historyList == null)
                        {
                            historyList = new List<History>();
                        }
                    }
                }
                return historyList;
            }
        }
        private List<History> historyList;


        [JsonIgnore, IgnoreAttribute]
        public List<Component> ComponentList
        {
            get
            {
                if (componentList == null)
                {
                    if (String.IsNullOrEmpty(ComponentBlob) == true)
                    {
                        componentList = new List<Component>();
                    }
                    else
                    {
                        componentList = JSON.Deserialize<List<Component>>(ComponentBlob);
                        if (componentList == null)
                        {
                            componentList = new List<Component>();
                        }
                    }
                }
                return componentList;
            }
        }
        private List<Component> componentList;


        [JsonIgnore, IgnoreAttribute]
        public List<Option> OptionList
        {
            get
            {
                if (optionList == null)
                {
                    if (String.IsNullOrEmpty(OptionBlob) == true)
                    {
                        optionList = new List<Option>();
                    }
                    else
                    {
                        optionList = Shared.Serializers.JSON.Deserialize<List<Option>>(OptionBlob);
                        if (optionList == null)
                        {
                            optionList = new List<Option>();
                        }
                    }
                }
                return optionList;
            }
        }
        private List<Option> optionList;

        /// <summary>
        /// The row constructor fills this cache directly. SerializeChildren does not write this
        /// list back, and within this class DisplayBlob is written only by the row constructor and
        /// JsonDisplay.
        /// </summary>
        [JsonIgnore, IgnoreAttribute]
        public List<Display> DisplayList
        {
            get
            {
                if (displayList == null)
                {
                    if (String.IsNullOrEmpty(DisplayBlob) == true)
                    {
                        displayList = new List<Display>();
                    }
                    else
                    {
                        displayList = Shared.Serializers.JSON.Deserialize<List<Display>>(DisplayBlob);
                        if (displayList == null)
                        {
                            displayList = new List<Display>();
                        }
                    }
                }
                return displayList;
            }
        }
        private List<Display> displayList;

        [JsonIgnore, IgnoreAttribute]
        public List<Image> ImageList
        {
            get
            {
                if (imageList == null)
                {
                    if (String.IsNullOrEmpty(ImageBlob) == true)
                    {
                        imageList = new List<Image>();
                    }
                    else
                    {
                        imageList = JSON.Deserialize<List<Image>>(ImageBlob);
                        if (imageList == null)
                        {
                            imageList = new List<Image>();
                        }
                    }
                }
                return imageList;
            }
        }
        private List<Image> imageList;

        [JsonIgnore, IgnoreAttribute]
        public List<Complement> ComplementList
        {
            get
            {
                if (complementList == null)
                {
                    if (String.IsNullOrEmpty(ComplementBlob) == true)
                    {
                        complementList = new List<Complement>();
                    }
                    else
                    {
                        complementList = Shared.Serializers.JSON.Deserialize<List<Complement>>(ComplementBlob);
                        if (complementList == null)
                        {
                            complementList = new List<Complement>();
                        }
                    }
                }
                return complementList;
            }
        }

        /// <summary>
        /// Excluded from the SQLite table and not assigned anywhere in this class.
        /// </summary>
        [IgnoreAttribute]
        public string ListId { get; set; }

        private List<Complement> complementList;

        /// <summary>
        /// Maps OptionId to an Option added through AddChild, so option items can find their parent
        /// and repeated options can be skipped; only AddChild fills it.
        /// </summary>
        private Dictionary<string, Option> optionLookup = new Dictionary<string, Option>();

        /// <summary>
        /// Files a child into the list chosen by the type argument, so the caller must pass the
        /// type obj actually has, or the cast throws. Options must be added before their option
        /// items, because an item is attached only to an option already in the lookup. A type not
        /// listed here is ignored.
        /// </summary>
        public void AddChild(Object obj, System.Type type)
        {
            // Creating the seven caches up front makes later getters return these in-memory lists
            // and skip their blobs, so children added here replace, not extend, whatever an
            // unparsed blob held.
            if (forceOutList == null)
            {
                forceOutList = new List<ForceOut>();
            }
            if (quantityBreakList == null)
            {
                quantityBreakList = new List<QuantityBreak>();
            }
            if (historyList == null)
            {
                historyList = new List<History>();
            }
            if (imageList == null)
            {
                imageList = new List<Image>();
            }
            if (optionList == null)
            {
                optionList = new List<Option>();
            }
            if (complementList == null)
            {
                complementList = new List<Complement>();
            }
            if (componentList == null)
            {
                componentList = new List<Component>();
            }
            if (type == typeof(ForceOut))
            {
                forceOutList.Add((ForceOut)obj);
            }
            else if (type == typeof(History))
            {
                historyList.Add((History)obj);
            }
            else if (type == typeof(QuantityBreak))
            {
                quantityBreakList.Add((QuantityBreak)obj);
            }
            else if (type == typeof(Image))
            {
                imageList.Add((Image)obj);
            }
            else if (type == typeof(Complement))
            {
                complementList.Add((Complement)obj);
            }
            else if (type == typeof(Component))
            {
                componentList.Add((Component)obj);
            }
            else if (type == typeof(Option))
            {
                Option option = (Option)obj;
                // The first option for a given OptionId wins; a later one with the same OptionId
                // is skipped.
                if (optionLookup.ContainsKey(option.OptionId) == false)
                {
                    optionLookup.Add(option.OptionId, option);
                    optionList.Add(option);
                }
            }
            else if (type == typeof(OptionItem))
            {
                // An item goes into the OptionItems of the option whose OptionId equals its
                // OptionOfflineId; when no such option exists the item is dropped.
                Option option = null;
                OptionItem optionItem = (OptionItem)obj;
                if (optionLookup.TryGetValue(optionItem.OptionOfflineId, out option))
                {
                    option.OptionItems.Add(optionItem);
                }
            }
        }


        /// <summary>
        /// Writes the seven lists that AddChild fills back to their blob properties; it must run
        /// after the last AddChild and before the blobs are stored or read, or they keep their old
        /// text. A list that was never created or read is passed to the serializer as null.
        /// </summary>
        public void SerializeChildren()
        {
            ForceOutBlob = Shared.Serializers.JSON.Serialize(forceOutList);
            QuantityBreakBlob = Shared.Serializers.JSON.Serialize(quantityBreakList);
            HistoryBlob = Shared.Serializers.JSON.Serialize(historyList);
            ImageBlob = Shared.Serializers.JSON.Serialize(imageList);
            OptionBlob = Shared.Serializers.JSON.Serialize(optionList);
            ComplementBlob = Shared.Serializers.JSON.Serialize(complementList);
            ComponentBlob = Shared.Serializers.JSON.Serialize(componentList);
        }

        /// <summary>
        /// Matches by substring: Number and the UPCs are compared case-sensitively, while
        /// Description is lowered on both sides. Example: text "wid" matches Description "Widget"
        /// but not a Number "WID-1". Empty text matches any item, since every string contains "".
        /// Number must be non-null here, as it is read without the null check the other fields get.
        /// </summary>
        public bool MatchesSearchString(String text)
        {
            if (Number.Contains(text)) return true;
            if (String.IsNullOrEmpty(UPC1) == false && UPC1.Contains(text)) return true;
            if (String.IsNullOrEmpty(UPC2) == false && UPC2.Contains(text)) return true;
            if (String.IsNullOrEmpty(UPC3) == false && UPC3.Contains(text)) return true;
            if (String.IsNullOrEmpty(UPC4) == false && UPC4.Contains(text)) return true;
            if (String.IsNullOrEmpty(Description) == false && Description.ToLower().Contains(text.ToLower())) return true;
            return false;
        }

        /// <summary>
        /// Returns a shallow copy. Only the display and option caches are cleared, so the copy
        /// rebuilds those from DisplayBlob and OptionBlob on its next read and gets its own
        /// objects; the other cached lists and the option lookup stay shared with the original.
        /// Option edits not yet written to OptionBlob are therefore not carried into the copy.
        /// </summary>
        public ItemDetail Clone(Boolean keepId = false)
        {
            var clone = this.MemberwiseClone() as ItemDetail;
            clone.displayList = null;
            clone.optionList = null;
            return clone;
        }
    }

    public class OptionHelper
    {
        static public void Reblob(Item item)
        {
            // Copies the in-memory option list, edits included, back into OptionBlob; reading
            // OptionList first parses the blob if it has not been read yet.
            item.Details.OptionBlob = Shared.Serializers.JSON.Serialize(item.Details.OptionList);
        }
        public OptionHelper() { }
    }
}
