/*
 * Tests the customer client's two steps. Groups returns the group choices with their set
 * description. Customers takes the chosen groups and returns their customers, together with
 * display settings in CustomerSet. A dead address gives empty lists for both calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Shared.Ordering.Auxiliary;
using Shared.WebApi;
using Xunit;

namespace Tests.WebApi
{
    [Collection("server")]
    public class CustomerTests
    {
        class DownCustomer : WebApiCustomer { public DownCustomer() : base(ServerFixture.Online()) { url = Down.Url; } }

        [Fact]
        public async Task GroupsThenTheirCustomers()
        {
            var settings = ServerFixture.Online();
            var api = new WebApiCustomer(settings);
            var groups = await api.Groups(settings.User, new List<Group>());
            Assert.Equal("Select a route", groups.GroupSet.Description);
            Assert.Equal(new[] { "North Route", "South Route" }, groups.Groups.Select(x => x.Description));

            // Passing only the first group narrows the customers to that group's two.
            var north = await api.Customers(settings.User, groups.Groups.Take(1).ToList());
            Assert.Equal(new[] { "C100", "C200" }, north.Customers.Select(x => x.Number));
            // AlwaysShowList differs by group: it is true for this group of two customers and
            // false for the second group's single customer.
            Assert.True(north.CustomerSet.AlwaysShowList);

            var south = await api.Customers(settings.User, groups.Groups.Skip(1).ToList());
            Assert.Equal("Sul Foods", south.Customers.Single().Name);
            Assert.False(south.CustomerSet.AlwaysShowList);
        }

        [Fact]
        public async Task ServerDownGivesEmptyLists()
        {
            var api = new DownCustomer();
            Assert.Empty((await api.Groups(ServerFixture.ActivatedUser(), new List<Group>())).Groups);
            Assert.Empty((await api.Customers(ServerFixture.ActivatedUser(), new List<Group>())).Customers);
        }
    }
}
