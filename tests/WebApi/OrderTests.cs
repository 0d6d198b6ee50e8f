/*
 * Tests order-type selection and order parameters. Types returns the next prompt for the path of
 * chosen types. The top level offers eight types, choosing ORD leads to the OrderKind level, and
 * once the path is complete the prompt is null. Parameters then returns the settings, shortcuts
 * and total sections for the chosen path. A dead server gives no prompt and empty lists.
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
    public class OrderTests
    {
        class DownOrder : WebApiOrder { public DownOrder() : base(ServerFixture.Online()) { url = Down.Url; } }

        /// <summary>
        /// Shared by every test in the class; none of them changes it.
        /// </summary>
        static readonly List<Customer> customers = new List<Customer>() { new Customer() { Number = "C100" } };

        [Fact]
        public async Task TypesLevelByLevel()
        {
            var settings = ServerFixture.Online();
            var api = new WebApiOrder(settings);
            var top = await api.Types(settings.User, customers, new List<Type>());
            Assert.True(top.OrderPrompt.AlwaysShow);
            Assert.Equal(new[] { "GDE", "QK", "DLV", "ORD", "AR", "SRV", "CHK", "CNT" }, top.OrderPrompt.Items.Select(x => x.Abbrev));
            Assert.True(top.OrderPrompt.Items.Single(x => x.Abbrev == "ORD").HasChildren);

            // The first path step reuses the key of the top prompt. ORD has children, so a further
            // level follows.
            var types = new List<Type>() { new Type(top.OrderPrompt.Key, "ORD", "Order", false) };
            var kind = await api.Types(settings.User, customers, types);
            Assert.Equal("OrderKind", kind.OrderPrompt.Key);
            Assert.Equal("STD", kind.OrderPrompt.Items.Single().Abbrev);

            types.Add(new Type("OrderKind", "STD", "Standard Order", false));
            // ORD followed by STD is a complete path, so no prompt remains.
            Assert.Null((await api.Types(settings.User, customers, types)).OrderPrompt);
        }

        [Fact]
        public async Task ParametersOfTheChosenTypes()
        {
            var settings = ServerFixture.Online();
            var api = new WebApiOrder(settings);
            var order = await api.Parameters(settings.User, customers, new List<Type>() { new Type("OrderType", "ORD", "Order", false), new Type("OrderKind", "STD", "Standard Order", false) });
            Assert.Equal("order", order.Parameters.Single(x => x.Key == "header type").Value);
            Assert.Equal("lists", order.Shortcuts.Single().Action);
            Assert.Equal(new[] { "general", "group" }, order.Totals.Select(x => x.Section));

            // An AR type on its own is enough to get parameters, here with header type "ar".
            var ar = await api.Parameters(settings.User, customers, new List<Type>() { new Type("OrderType", "AR", "Accounts Receivable", true) });
            Assert.Contains(ar.Parameters, x => x.Key == "header type" && x.Value == "ar");
        }

        [Fact]
        public async Task ServerDownGivesNoPromptAndNoParameters()
        {
            var api = new DownOrder();
            Assert.Null((await api.Types(ServerFixture.ActivatedUser(), customers, new List<Type>())).OrderPrompt);
            var parameters = await api.Parameters(ServerFixture.ActivatedUser(), customers, new List<Type>());
            Assert.Empty(parameters.Parameters);
            Assert.Empty(parameters.Shortcuts);
        }
    }
}
