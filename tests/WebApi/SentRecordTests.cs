/*
 * Tests that records posted through the send client change later answers from other clients. A
 * payment counts only after its parent AR record is sent. An order's items become the customer's
 * history once the order is sent. Both tests change state on the server shared with the rest of
 * the collection.
 */
using DateTime = System.DateTime;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Elements;
using Shared.Ordering.Headers;
using Shared.WebApi;
using Shared.WebApi.Objects;
using Xunit;

namespace Tests.WebApi
{
    [Collection("server")]
    public class SentRecordTests
    {
        [Fact]
        public async Task PaymentOfASentARLowersTheInvoice()
        {
            var settings = ServerFixture.Online();
            var send = new WebApiSend();
            // A payment of 40 against INV-9002, tied to AR record 7 through ParentID.
            Assert.True(await send.Send(settings.User, "payment", new Payment() { ID = 7, ParentID = 7, Number = "INV-9002", Paid = 40 }));
            var customers = new List<Customer>() { new Customer() { Number = "C100" } };
            // Before the AR record is sent, the payment is not applied, so the balance stays at
            // 100.
            Assert.Equal(100.0, (await new WebApiAR(settings).Get(settings.User, customers, new List<Type>())).Invoices.Single(x => x.Number == "INV-9002").Balance);

            Assert.True(await send.Send(settings.User, "ar", new AR() { ID = 7, Sent = true }));
            // Once AR 7 is sent, the payment of 40 lowers the balance from 100 to 60.
            Assert.Equal(60.0, (await new WebApiAR(settings).Get(settings.User, customers, new List<Type>())).Invoices.Single(x => x.Number == "INV-9002").Balance);
            // deleted, so the job tests that share this server find Corner Market's invoices as they were
            Assert.True(await send.Send(settings.User, "ar", new AR() { ID = 7, Deleted = true }));
        }

        [Fact]
        public async Task ItemsOfASentOrderBecomeHistory()
        {
            var settings = ServerFixture.Online();
            var order = new Order() { ID = 5, HumanRedableId = "ORD00005", Sent = true, SentOn = new DateTime(2026, 12, 1) };
            order.Customers.Add(new Customer() { Number = "C300" });
            var send = new WebApiSend();
            // The item is sent before its order and is tied to order ID 5 through ParentID 5.
            Assert.True(await send.Send(settings.User, "item", new Item() { ID = 9, ParentID = 5, Number = "2001", Qty = 3 }));
            Assert.True(await send.Send(settings.User, "order", order));

            var filter = new Filter();
            filter.Items.Add("2001");
            var history = (await new WebApiItem(settings).Search(settings.User, order, filter, "")).ItemDetails.Single().HistoryList.Single();
            Assert.Equal(order.HumanRedableId, history.OrderInvoice);
            Assert.Equal(3, history.Qty);
            // The history entry carries the order's HumanRedableId, the item quantity and the
            // SentOn date written as year-month-day.
            Assert.Equal("2026-12-01", history.Date);
        }
    }
}
