/*
 * Checks the accounts-receivable client against the shared test server. For a customer, the client
 * returns header labels and open invoices. Against an address where nothing listens, it returns
 * empty lists instead of failing. Each test builds its client from settings holding an activated
 * user.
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
    public class ARTests
    {
        /// <summary>
        /// The base constructor runs first, then the url field is overwritten, so every request
        /// goes to the unused port from Down.
        /// </summary>
        class DownAR : WebApiAR { public DownAR() : base(ServerFixture.Online()) { url = Down.Url; } }

        static List<Customer> customer(string number) => new List<Customer>() { new Customer() { Number = number } };

        [Fact]
        public async Task OpenInvoicesAndBalanceLines()
        {
            var settings = ServerFixture.Online();
            var api = new WebApiAR(settings);
            var response = await api.Get(settings.User, customer("C100"), new List<Type>());
            Assert.Equal(new[] { "Balance", "Terms" }, response.Headers.Select(x => x.Label));
            Assert.Equal(new[] { "INV-9001", "INV-9002" }, response.Invoices.Select(x => x.Number));
            Assert.Equal(250.0, response.Invoices[0].Balance);
            // The test expects the answer for a second customer to leave out any invoice whose
            // balance is zero.
            Assert.DoesNotContain((await api.Get(settings.User, customer("C200"), new List<Type>())).Invoices, x => x.Balance == 0);
        }

        [Fact]
        public async Task ServerDownGivesEmptyLists()
        {
            var response = await new DownAR().Get(ServerFixture.ActivatedUser(), customer("C100"), new List<Type>());
            Assert.Empty(response.Headers);
            Assert.Empty(response.Invoices);
        }
    }
}
