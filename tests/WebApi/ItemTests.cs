/*
 * Tests item search. A search takes the order (for its customer), a Filter holding either a
 * category path or item numbers, and a free-text string. It returns item details with options,
 * purchase history and a favorite flag. History and favorites depend on the customer, so the same
 * item answers differently for C100, C200 and C300. Pricing is checked through Item.Price, which
 * works from the returned details. A favorite sent through the send client is seen by later
 * searches on the shared server.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Elements;
using Shared.Ordering.Favorites;
using Shared.Ordering.Headers;
using Shared.WebApi;
using Shared.WebApi.Objects;
using Xunit;

namespace Tests.WebApi
{
    [Collection("server")]
    public class ItemTests
    {
        class DownItem : WebApiItem { public DownItem() : base(ServerFixture.Online()) { url = Down.Url; } }

        static Order OrderFor(string customer)
        {
            var order = new Order();
            order.Customers.Add(new Customer() { Number = customer });
            return order;
        }

        [Fact]
        public async Task CategoryItemsComeWithTheirDetails()
        {
            var settings = ServerFixture.Online();
            var api = new WebApiItem(settings);
            // A filter holding the category path C1 then C1A lists the items of that subcategory.
            var response = await api.Search(settings.User, OrderFor("C100"), new Filter(new List<Category>() { new Category("C1"), new Category("C1A") }), "");
            Assert.Equal("standard", response.ItemSetDisplay.Type);
            Assert.Equal(new[] { "1001", "1002" }, response.ItemDetails.Select(x => x.Number));

            var juice = response.ItemDetails[0];
            Assert.Equal(new[] { "No pulp", "With pulp" }, juice.OptionList.Single().OptionItems.Select(x => x.Description));
            Assert.Equal("INV-9001", juice.HistoryList.Single().OrderInvoice);

            var otherCustomer = await api.Search(settings.User, OrderFor("C200"), new Filter(new List<Category>() { new Category("C1A") }), "");
            // For C200 the history list may come back null or empty, and both count as no history.
            Assert.Empty(otherCustomer.ItemDetails[0].HistoryList ?? new List<Shared.Ordering.Elements.Auxiliary.History>());
        }

        [Fact]
        public async Task TheLargestBreakReachedPricesTheLine()
        {
            var settings = ServerFixture.Online();
            var filter = new Filter();
            filter.Items.AddRange(new[] { "1002", "3002" });
            var details = (await new WebApiItem(settings).Search(settings.User, OrderFor("C100"), filter, "")).ItemDetails;
            // Prices a line of the given item in its default unit of measure at the given
            // quantity.
            float cost(string number, int qty)
            {
                var detail = details.Single(x => x.Number == number);
                return new Item() { Details = detail, UOM = detail.DefaultUOM, Qty = qty }.Price.Cost;
            }
            // Each expectation is the quantity times one unit price, so the line cost uses the
            // unit price of the largest quantity break the line reaches.
            Assert.Equal(20 * 29.0f, cost("1002", 20), 3);
            // For item 3002, 12 units give 12 × 18.0 = 216, while 11 units stay at 19.0 and give
            // 209. So 12 reaches a break and 11 does not.
            Assert.Equal(12 * 18.0f, cost("3002", 12), 3);
            Assert.Equal(11 * 19.0f, cost("3002", 11), 3);
        }

        [Fact]
        public async Task LookupByUpcAndSearchText()
        {
            var settings = ServerFixture.Online();
            var api = new WebApiItem(settings);
            var filter = new Filter();
            // Filter.Items also accepts a UPC, and the lookup finds the single matching item.
            filter.Items.Add("7890000020019");
            Assert.Equal("Cassava Chips", (await api.Search(settings.User, OrderFor("C100"), filter, "")).ItemDetails.Single().Description);
            // With an empty filter, the text "juice" matches four items.
            Assert.Equal(4, (await api.Search(settings.User, OrderFor("C100"), new Filter(), "juice")).ItemDetails.Count);
        }

        [Fact]
        public async Task SentFavoriteShowsInLaterSearches()
        {
            var settings = ServerFixture.Online();
            // Favorites go through the generic send client under the "favorite" record name.
            Assert.True(await new WebApiSend().Send(settings.User, "favorite", new Favorite() { Customer = "C300", Item = "2002", IsFavorite = true }));
            var filter = new Filter();
            filter.Items.Add("2002");
            Assert.True((await new WebApiItem(settings).Search(settings.User, OrderFor("C300"), filter, "")).ItemDetails.Single().Favorite);
            // The flag belongs to C300 only, so another customer sees the same item as not a
            // favorite.
            Assert.False((await new WebApiItem(settings).Search(settings.User, OrderFor("C200"), filter, "")).ItemDetails.Single().Favorite);
        }

        [Fact]
        public async Task ServerDownGivesNoItems()
        {
            Assert.Empty((await new DownItem().Search(ServerFixture.ActivatedUser(), OrderFor("C100"), new Filter(), "")).ItemDetails);
        }
    }
}
