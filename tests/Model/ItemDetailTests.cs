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
            var detail = JSON.Deserialize<ItemDetail>(@"{ ""Number"": ""A1"",
                ""Options"": [ { ""OptionId"": ""7"", ""Key"": ""color"", ""Required"": true,
                                 ""OptionItems"": [ { ""Abbrev"": ""R"", ""Description"": ""Red"" } ] } ],
                ""QuantityBreaks"": [ { ""Qty"": 10, ""Price"": 1.25 } ],
                ""History"": [ { ""OrderInvoice"": ""INV9"", ""Date"": ""01/02/2026"", ""Qty"": 3 } ],
                ""Components"": [ { ""ItemNumber"": ""B2"", ""Description"": ""Bolt"", ""Value"": ""4"" } ],
                ""Display"": [ { ""Field"": ""Pack"", ""Value"": ""12"", ""Color"": ""#FF0000"" } ] }");

            var option = detail.OptionList[0];
            option.Value = "R";
            Assert.Equal(("color", true, "Red"), (option.Key, option.Required, option.ValueDescription));
            Assert.Equal((10, 1.25f), (detail.QuantityBreakList[0].Qty, detail.QuantityBreakList[0].Price));
            Assert.Equal(("INV9", 3), (detail.HistoryList[0].OrderInvoice, detail.HistoryList[0].Qty));
            Assert.True(detail.HasComponents);
            Assert.Equal("Bolt", detail.ComponentList[0].Description);
            Assert.Equal(("Pack", "12", "#FF0000"), (detail.DisplayList[0].Field, detail.DisplayList[0].Value, detail.DisplayList[0].Color));
        }

        [Fact]
        public void RowDisplayColumnsPairWithValueAndColor()
        {
            var detail = new ItemDetail(new Dictionary<string, object>
            {
                { "item", "A1" }, { "display2", "Size" }, { "value2", "XL" }, { "color2", "Blue" }
            });

            var display = Assert.Single(detail.DisplayList);
            Assert.Equal(("Size", "XL", "Blue"), (display.Field, display.Value, display.Color));
            Assert.Equal("XL", JSON.Deserialize<ItemDetail>(JSON.Serialize(detail)).DisplayList[0].Value);
        }
    }
}
