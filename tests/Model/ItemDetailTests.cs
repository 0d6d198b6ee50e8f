/*
 * Tests of item detail reading: the server's JSON arrays fill the detail's child lists, the older
 * app's item model applies option defaults and the multiple-detail background, and flat row
 * columns map into display entries. Everything is built in memory, so no TestDevice is needed.
 */
using System.Collections.Generic;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Serializers;
using Xunit;

namespace Tests.Model
{
    public class ItemDetailTests
    {
        [Fact]
        public void ServerJsonFillsTheChildLists()
        {
            // JSON arrays named Options, QuantityBreaks, History, Components and Display are
            // expected to land in OptionList, QuantityBreakList, HistoryList, ComponentList and
            // DisplayList.
            var detail = JSON.Deserialize<ItemDetail>(@"{ ""Number"": ""A1"",
                ""Options"": [ { ""OptionId"": ""7"", ""Key"": ""color"", ""Required"": true,
                                 ""OptionItems"": [ { ""Abbrev"": ""R"", ""Description"": ""Red"" } ] } ],
                ""QuantityBreaks"": [ { ""Qty"": 10, ""Price"": 1.25 } ],
                ""History"": [ { ""OrderInvoice"": ""INV9"", ""Date"": ""01/02/2026"", ""Qty"": 3 } ],
                ""Components"": [ { ""ItemNumber"": ""B2"", ""Description"": ""Bolt"", ""Value"": ""4"" } ],
                ""Display"": [ { ""Field"": ""Pack"", ""Value"": ""12"", ""Color"": ""#FF0000"" } ] }");

            var option = detail.OptionList[0];
            // Choosing option item R gives the description Red from that option's OptionItems.
            option.Value = "R";
            Assert.Equal(("color", true, "Red"), (option.Key, option.Required, option.ValueDescription));
            Assert.Equal((10, 1.25f), (detail.QuantityBreakList[0].Qty, detail.QuantityBreakList[0].Price));
            Assert.Equal(("INV9", 3), (detail.HistoryList[0].OrderInvoice, detail.HistoryList[0].Qty));
            Assert.True(detail.HasComponents);
            Assert.Equal("Bolt", detail.ComponentList[0].Description);
            Assert.Equal(("Pack", "12", "#FF0000"), (detail.DisplayList[0].Field, detail.DisplayList[0].Value, detail.DisplayList[0].Color));

            // An option with no OptionItems has an empty ValueDescription even with a value set,
            // and still serializes its key.
            var bare = JSON.Deserialize<Option>(@"{ ""Key"": ""note"", ""Value"": ""x"" }");
            Assert.Equal("", bare.ValueDescription);
            Assert.Contains("note", JSON.Serialize(bare));
        }

        /// <summary>The earlier app's item: option defaults are kept, an empty image list reads as none, and a line with several details and no order shows as a multiple.</summary>
        [Fact]
        public void LegacyItemKeepsDefaultsAndShowsAMultipleWithoutAnOrder()
        {
            // Options here is a JSON string. The color option has a default value R; the note
            // option has none.
            var detail = new Shared.Legacy.Objects.ItemDetail() { Number = "A1", IsOrderable = true, Images = "",
                Options = @"[ { ""Key"": ""color"", ""DefaultValue"": ""R"" }, { ""Key"": ""note"" } ]" };
            var item = new Shared.Legacy.Objects.Item(detail);
            // Only the option with a default yields a result; the note option is left out.
            var result = Assert.Single(item.OptionResults);
            Assert.Equal(("color", "R"), (result.Key, result.Value));
            Assert.Equal((false, ""), (detail.ImageExists, detail.ImageLink));

            // A second detail on the same item, with no order attached, gives the MULTIPLE
            // watermark and a red back color.
            item.ItemDetails.Add(detail.Clone());
            var background = new Shared.Legacy.Objects.ItemBackgroundHelper(item);
            Assert.Equal(new Xamarin.Forms.Color(0.94, 0, 0, 1), background.BackColor);
            Assert.Equal("MULTIPLE", background.WatermarkText);
        }

        [Fact]
        public void RowDisplayColumnsPairWithValueAndColor()
        {
            // Columns are numbered: display2, value2 and color2 give the field name, value and
            // color of one display entry.
            var detail = new ItemDetail(new Dictionary<string, object>
            {
                { "item", "A1" }, { "display2", "Size" }, { "value2", "XL" }, { "color2", "Blue" }
            });

            var display = Assert.Single(detail.DisplayList);
            Assert.Equal(("Size", "XL", "Blue"), (display.Field, display.Value, display.Color));
            // The display entry survives a JSON round trip.
            Assert.Equal("XL", JSON.Deserialize<ItemDetail>(JSON.Serialize(detail)).DisplayList[0].Value);
        }
    }
}
