/*
 * Price tests on one item detail. Unit 2 is the default; costs, SRPs and savings are per unit, and
 * quantity breaks change only the default unit's price. Each expected value below is quantity
 * times a per-unit figure.
 */
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Serializers;
using Xunit;

namespace Tests.Model
{
    public class PriceTests
    {
        // Default unit 2; breaks listed largest first: 12 prices by unit cost, 6 by a flat price.
        static Item item(int uom, int qty)
        {
            // Break 12 has Price 0, so the line is priced by its Cost2 1.2; break 6 gives a flat
            // price of 1.35 per unit.
            var detail = JSON.Deserialize<ItemDetail>(@"{ ""Number"": ""A1"", ""DefaultUOM"": 2,
                ""Cost1"": 0.5, ""Cost2"": 1.5, ""SRP1"": 0.75, ""SRP2"": 2.0, ""Savings1"": 0.05, ""Savings2"": 0.1,
                ""QuantityBreaks"": [ { ""Qty"": 12, ""Price"": 0, ""Cost2"": 1.2, ""Savings2"": 0.3 },
                                      { ""Qty"": 6, ""Price"": 1.35 } ] }");
            return new Item() { Details = detail, UOM = uom, Qty = qty };
        }

        [Fact]
        public void CostSrpAndMarginAreLineTotalsOfTheUnit()
        {
            // 4 of unit 2: cost 4 × 1.5 = 6, SRP 4 × 2.0 = 8, margin 8 − 6 = 2.
            var price = item(2, 4).Price;
            Assert.Equal(6.0f, price.Cost, 3);
            Assert.Equal(8.0f, price.SRP, 3);
            Assert.Equal(2.0f, price.Margin, 3);
            // 6 of unit 1: 6 × 0.5 = 3.
            Assert.Equal(3.0f, item(1, 6).Price.Cost, 3);
        }

        [Fact]
        public void FirstReachedBreakPricesTheDefaultUnitOnly()
        {
            // 6 reaches break 6: 6 × 1.35 = 8.1; 11 stays on it: 11 × 1.35 = 14.85.
            Assert.Equal(8.1f, item(2, 6).Price.Cost, 3);
            Assert.Equal(14.85f, item(2, 11).Price.Cost, 3);
            // 12 reaches break 12 first: 12 × 1.2 = 14.4. Unit 1 ignores the breaks: 12 × 0.5 = 6.
            Assert.Equal(14.4f, item(2, 12).Price.Cost, 3);
            Assert.Equal(6.0f, item(1, 12).Price.Cost, 3);
        }

        [Fact]
        public void SavingsComeFromTheBreakOrElseTheDetail()
        {
            // Break 12 has Savings2 0.3: 12 × 0.3 = 3.6. Break 6 has none, so the detail's
            // Savings2 applies: 6 × 0.1 = 0.6. Unit 1: 12 × 0.05 = 0.6.
            Assert.Equal(3.6f, item(2, 12).Price.Savings, 3);
            Assert.Equal(0.6f, item(2, 6).Price.Savings, 3);
            Assert.Equal(0.6f, item(1, 12).Price.Savings, 3);
        }
    }
}
