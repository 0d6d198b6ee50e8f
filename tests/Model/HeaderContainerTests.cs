/*
 * Model tests for HeaderContainer.Populate, which loads stored orders into the container and drops
 * some of them. Each test runs on a fresh TestDevice, saves orders and items through their own
 * Save methods, and then checks both the container and the repositories.
 */
using System;
using System.Linq;
using Shared.Data.Repositories;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Containers;
using Shared.Ordering.Elements;
using Shared.Ordering.Headers;
using Shared.Ordering.Headers.Architects;
using Shared.Setup;
using Shared.Setup.Config;
using Shared.Setup.Config.Properties;
using Xunit;

namespace Tests.Model
{
    /// <summary>
    /// Shares the "device" collection with the other TestDevice tests, so none of them run in
    /// parallel over its static folder and settings.
    /// </summary>
    [Collection("device")]
    public class HeaderContainerTests
    {
        /// <summary>
        /// Builds and saves an order of the given header type with the given number of one-unit
        /// items. A negative sentDaysAgo means not sent; SentOn is then still set, to now, because
        /// Math.Max clamps it to 0 days back.
        /// </summary>
        static Order order(string typeOfHeader, int items, int sentDaysAgo = -1)
        {
            var architect = new HeaderArchitect();
            architect.Parameters.Add(new Parameter() { Key = "header type", Value = typeOfHeader });
            var order = new Order(new User(), architect);
            order.Sent = sentDaysAgo >= 0;
            order.SentOn = DateTime.Now.AddDays(-Math.Max(0, sentDaysAgo));
            order.Save();
            for (int i = 0; i < items; i++)
            {
                // Items are named A0, A1, … and saved under the order after it has its ID.
                new Item(order, "A" + i) { Qty = 1 }.Save();
            }
            return order;
        }

        static Settings keepingSentDays(int days)
        {
            var settings = new Settings();
            // The value is stored as text, as the settings parameters hold it.
            settings.Configuration.Parameters.Add(new Info() { Key = "days to keep sent", Value = days.ToString() });
            return settings;
        }

        [Fact]
        public void SentOrdersOlderThanTheKeepDaysArePurged()
        {
            using (new TestDevice())
            {
                var old = order("", 2, sentDaysAgo: 6);
                var recent = order("", 1, sentDaysAgo: 4);

                // With 5 days kept, the order sent 6 days ago is purged and the one sent 4 days
                // ago stays.
                HeaderContainer.Populate(keepingSentDays(5));

                Assert.Equal(recent.Key, Assert.Single(HeaderContainer.All).Key);
                Assert.Equal(recent.ID, new Repository<Order>().Get().Single().ID);
                // Purging also removes the old order's two items from the Item table.
                Assert.Empty(new Repository<Item>().Get(x => x.ParentID == old.ID));
            }
        }

        [Fact]
        public void OrdersWithoutItemsAreDroppedButSurveysKept()
        {
            using (new TestDevice())
            {
                var empty = order("", 0);
                // Both orders are unsent and have no items; only the header type differs.
                var survey = order("survey", 0);
                var filled = order("", 1);

                HeaderContainer.Populate(keepingSentDays(5));

                // Keys are sorted on both sides because the container's order is not what is
                // tested.
                Assert.Equal(new[] { filled.Key, survey.Key }.OrderBy(x => x), HeaderContainer.All.Select(x => x.Key).OrderBy(x => x));
                // The empty order is left in the Order table but marked Deleted.
                Assert.True(new Repository<Order>().Get(x => x.ID == empty.ID).Single().Deleted);
            }
        }
    }
}
