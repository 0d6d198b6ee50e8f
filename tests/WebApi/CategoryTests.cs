/*
 * Tests the category client, which walks a tree of category lists. An empty path gives the top
 * set, and each Category added to the path asks for the level below it. Passing an order brings in
 * that order's customer, whose own lists appear and can be deleted. Deletion changes state on the
 * server shared by the whole collection, so later answers on that server no longer hold the
 * deleted list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers;
using Shared.WebApi;
using Xunit;

namespace Tests.WebApi
{
    [Collection("server")]
    public class CategoryTests
    {
        class DownCategory : WebApiCategory { public DownCategory() : base(ServerFixture.Online()) { url = Down.Url; } }

        /// <summary>
        /// Builds an order holding one customer and an ORD order type.
        /// </summary>
        static Order OrderFor(string customer)
        {
            var order = new Order();
            order.Customers.Add(new Customer() { Number = customer });
            order.Types.Add(new Type("OrderType", "ORD", "Order", false));
            return order;
        }

        [Fact]
        public async Task CategoriesFollowThePathAndTheCustomer()
        {
            var settings = ServerFixture.Online();
            var api = new WebApiCategory(settings);
            // A null order gives the top level without any customer-specific lists.
            var top = await api.Get(settings.User, null, new List<Category>());
            Assert.Equal("Lists", top.CategorySet.Description);
            Assert.Equal(new[] { "Beverages", "Snacks" }, top.Categories.Select(x => x.Description));

            var mine = await api.Get(settings.User, OrderFor("C100"), new List<Category>());
            // For customer C100 the answer also holds list L1, marked deletable.
            Assert.Contains(mine.Categories, x => x.ID == "L1" && x.IsDeletable);

            // Putting C1 on the path returns C1's own set as CategorySet and its single child as
            // the categories.
            var below = await api.Get(settings.User, OrderFor("C100"), new List<Category>() { new Category("C1") });
            Assert.Equal("Beverages", below.CategorySet.Description);
            Assert.Equal("Juices", below.Categories.Single().Description);
        }

        [Fact]
        public async Task DeletedCategoryIsGoneFromLaterAnswers()
        {
            var settings = ServerFixture.Online();
            var api = new WebApiCategory(settings);
            var order = OrderFor("C100");
            Assert.Contains((await api.Get(settings.User, order, new List<Category>())).Categories, x => x.ID == "L1");
            // C1 is the top-level Beverages category, not a customer list, so Delete returns
            // false.
            Assert.False(await api.Delete(settings.User, order, new Category("C1")));
            Assert.True(await api.Delete(settings.User, order, new Category("L1")));
            // a second delete reaches the server, which no longer holds the category
            Assert.False(await api.Delete(settings.User, order, new Category("L1")));

            var after = await api.Get(settings.User, order, new List<Category>());
            Assert.DoesNotContain(after.Categories, x => x.ID == "L1");
            Assert.Contains(after.Categories, x => x.ID == "C1");
        }

        [Fact]
        public async Task ServerDownGivesEmptyAnswers()
        {
            var api = new DownCategory();
            var response = await api.Get(ServerFixture.ActivatedUser(), null, new List<Category>());
            // With the server down, Get still gives a non-null CategorySet but no categories, and
            // Delete returns false.
            Assert.NotNull(response.CategorySet);
            Assert.Empty(response.Categories);
            Assert.False(await api.Delete(ServerFixture.ActivatedUser(), OrderFor("C100"), new Category("L1")));
        }
    }
}
