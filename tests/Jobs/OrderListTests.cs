/*
 * Checks the home screen's list of orders and what can be done from it. The tests create orders
 * and reopen an existing survey or AR for the same customer instead of making a second one. They
 * also open and delete entries, press the dashboard buttons and check the choices offered when the
 * server cannot be reached. OrderWithItem and NewAR build entries and return to the home screen,
 * so tests can chain them in either order. Tests that restart the phone keep one data folder, so
 * the second start shows what the first saved.
 */
using System.IO;
using AndroidDevice;
using Tests.WebApi;
using Xunit;

namespace Tests.Jobs
{
    [Collection("server")]
    public class OrderListTests
    {
        readonly ServerFixture server;

        public OrderListTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>A standard order for Corner Market holding item 1001, left for the home screen.</summary>
        static void OrderWithItem(Driver phone)
        {
            Phone.StartOrder(phone);
            phone.Send("type \"tap to key item\" 1001");
            phone.Send("enter");
            phone.WaitFor("Items: 1");
            // Leaving with BACK after an item is keyed keeps the order in the home screen list.
            phone.Send("tap BACK");
            phone.WaitFor("page: HeaderView");
        }

        /// <summary>An AR for Corner Market (reopened: the open one, after its alert); back through type, customer and group to the home screen.</summary>
        static void NewAR(Driver phone, bool reopened = false)
        {
            phone.Send("tap START");
            phone.WaitFor("North Route");
            phone.Send("tap North Route");
            phone.WaitFor("Corner Market");
            phone.Send("tap Corner Market");
            phone.WaitFor("page: TypeSelectView");
            phone.Send("tap Accounts Receivable");
            // A second AR for the same customer is met by an Existing Order alert, which must be
            // dismissed before the open AR shows its menu.
            if (reopened)
            {
                phone.WaitFor("Existing Order", 30000);
                phone.Send("tap Okay");
            }
            phone.WaitFor("AR MENU", 30000);
            for (int i = 0; i < 4; i++) phone.Send("back");
            phone.WaitFor("page: HeaderView");
        }

        [Fact]
        public void OrderList()
        {
            using (var phone = Phone.StartActivated(server))
            {
                // With no orders the home screen shows the start prompt; once an order exists the
                // list replaces it.
                Assert.Contains("TAP HERE TO START", phone.Show());
                OrderWithItem(phone);
                var screen = phone.WaitFor("row: ORDER - STANDARD ORDER");
                Assert.Contains("C100 | Corner Market", screen);
                Assert.Contains("Items: 1", screen);
                Assert.Contains("READY TO SEND", screen);
                Assert.DoesNotContain("TAP HERE TO START", screen);
            }
        }

        [Fact]
        public void CreateOrder()
        {
            using (var phone = Phone.StartActivated(server))
            {
                phone.Send("tap START");
                // START opens the group list, which holds both routes.
                Assert.Contains("row: South Route", phone.WaitFor("page: GroupSelectView"));
                phone.Send("tap North Route");
                phone.WaitFor("page: CustomerSelectView");
                phone.Send("type \"search customers\" praia");
                // Typing praia filters the customer list so Corner Market disappears.
                var customers = phone.WaitFor("Praia Deli");
                Assert.DoesNotContain("Corner Market", customers);
                phone.Send("tap Praia Deli");
                phone.WaitFor("page: TypeSelectView");
                phone.Send("tap Order");
                var screen = phone.WaitFor("page: OrderView", 30000);
                Assert.Contains("C200 - Praia Deli", screen);
                Assert.Contains("ORDER - STANDARD ORDER", screen);
            }
        }

        [Fact]
        public void SurveyOfSameCustomerIsReopened()
        {
            using (var phone = Phone.StartActivated(server))
            {
                // The first pass creates the survey; the second finds it open and is told so
                // before the same survey reopens.
                for (int i = 0; i < 2; i++)
                {
                    phone.Send("tap START");
                    phone.WaitFor("North Route");
                    phone.Send("tap North Route");
                    phone.WaitFor("Corner Market");
                    phone.Send("tap Corner Market");
                    phone.WaitFor("page: TypeSelectView");
                    phone.Send("tap Survey");
                    if (i == 1)
                    {
                        phone.WaitFor("Existing Order", 30000);
                        phone.Send("tap Okay");
                    }
                    phone.WaitFor("Shelves clean", 30000);
                    phone.Send("tap DONE");
                    phone.WaitFor("page: HeaderView");
                }
                // Exactly one SURVEY row remains after both passes.
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(phone.Show(), "row: SURVEY"));
            }
        }

        [Fact]
        public void AROfSameCustomerIsReopened()
        {
            using (var phone = Phone.StartActivated(server))
            {
                NewAR(phone);
                NewAR(phone, true);
                // AR rows start with AR and a space, so one match means no second AR was created.
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(phone.Show(), "row: AR "));
            }
        }

        [Fact]
        public void OpenOrderOrARFromList()
        {
            using (var phone = Phone.StartActivated(server))
            {
                OrderWithItem(phone);
                NewAR(phone);
                phone.Send("tap ORDER - STANDARD ORDER");
                Assert.Contains("Orange Juice", phone.WaitFor("page: OrderView"));
                phone.Send("tap BACK");
                phone.WaitFor("page: HeaderView");
                phone.Send("wait 1000"); // the list takes one tap a second
                // The AR row is found by its shown amount, $0.00, and opens the AR menu with the
                // customer's balance.
                phone.Send("tap $0.00");
                Assert.Contains("row: Balance | 350.00", phone.WaitFor("AR MENU"));
            }
        }

        [Fact]
        public void OrderOptions()
        {
            var data = Phone.ActivatedData(server);
            using (var phone = Phone.Start(server, data))
            {
                phone.WaitFor("page: HeaderView", 30000);
                NewAR(phone);
                OrderWithItem(phone);
                // Swiping the AR row opens the AR popup, which offers SEND but no ORDER
                // INSTRUCTIONS, unlike the order popup opened by a long press.
                phone.Send("swipe right $0.00");
                var ar = phone.WaitFor("popup: ARHeaderPopup");
                Assert.Contains("label: SEND", ar);
                Assert.DoesNotContain("ORDER INSTRUCTIONS", ar);
                // X closes the AR popup before the order row is pressed.
                phone.Send("tap X");
                phone.Send("longpress ORDER - STANDARD ORDER");
                Assert.Contains("ORDER INSTRUCTIONS", phone.WaitFor("popup: OrderHeaderPopup"));
                phone.Send("tap DELETE");
                phone.WaitFor("Are you sure");
                phone.Send("tap Yes");
                var screen = phone.WaitFor("page: HeaderView");
                Assert.DoesNotContain("STANDARD ORDER", screen);
                Assert.Contains("row: AR", screen);
            }
            // A second start on the same data shows the deletion was saved.
            using (var phone = Phone.Start(server, data))
                Assert.DoesNotContain("STANDARD ORDER", phone.WaitFor("page: HeaderView", 30000));
        }

        [Fact]
        public void Dashboards()
        {
            using (var phone = Phone.StartDashboard(server))
            {
                // The dashboard shows its category tiles as labels, Juices among them.
                Assert.Contains("label: Juices", phone.Show());
                phone.Send("tap TOTALS");
                phone.WaitFor("page: OrderTotalView");
                phone.Send("back");
                phone.Send("wait 1000"); // the buttons take one tap a second
                phone.Send("tap CATALOG");
                Assert.Contains("row: Beverages", phone.WaitFor("page: OrderCategoryView", 30000));
                phone.Send("back");
                phone.Send("wait 1000");
                phone.Send("tap CART");
                phone.WaitFor("page: OrderView");
                phone.Send("type \"tap to key item\" 1001");
                phone.Send("enter");
                phone.WaitFor("Items: 1");
                phone.Send("tap BACK");
                // The trailing newline makes the label match 1 exactly, so a count such as 10
                // would not pass.
                Assert.Contains("label: 1\n", phone.WaitFor("page: OrderDashboardView"));
                phone.Send("wait 1000");
                phone.Send("tap SEND ORDER");
                // SEND ORDER goes to the select page, where the order is ready to send.
                Assert.Contains("READY TO SEND", phone.WaitFor("page: SelectView"));
                phone.Send("back");
                phone.WaitFor("page: OrderDashboardView");
                phone.Send("wait 1000");
                phone.Send("tap START OVER");
                phone.WaitFor("start over?");
                phone.Send("tap Yes, start over");
                // Starting over leaves the dashboard for the group list, as for a new order.
                phone.WaitFor("page: GroupSelectView", 30000);
            }
        }

        [Fact]
        public void ServerUnreachableOffersOnlineOfflineRetry()
        {
            var data = Phone.ActivatedData(server);
            var file = Path.Combine(data, "settings.xml");
            // Puts a previous-data time in the saved settings in place of the nil element before
            // start; if the file lacks that exact element, Replace leaves the text unchanged.
            File.WriteAllText(file, File.ReadAllText(file).Replace("<PreviousDataDateTime xsi:nil=\"true\" />", "<PreviousDataDateTime>2026-01-01T00:00:00</PreviousDataDateTime>"));
            // Port 9 on the local host serves as a server address that the test expects nothing to
            // answer.
            using (var phone = Phone.Start(server, data, o => o.ServerUrl = "http://127.0.0.1:9"))
            {
                phone.WaitFor("page: HeaderView", 30000);
                phone.Send("tap START");
                phone.WaitFor("Go offline", 30000);
                phone.Send("tap Go offline");
                phone.WaitFor("Go back online", 30000);
                phone.Send("tap Go back online");
                phone.WaitFor("Retry", 30000);
                // After going back online the saved settings record IsOffline as false.
                Assert.Contains("<IsOffline>false</IsOffline>", File.ReadAllText(file));
            }
        }
    }
}
