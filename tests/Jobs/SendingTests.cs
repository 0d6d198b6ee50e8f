/*
 * End-to-end tests that drive the Android app through a Driver connected to the shared test
 * server. They cover keying items into an order, viewing totals, sending, background sync, purging
 * old sent orders and printing. Most tests start a phone on an activated data folder and step
 * through screens by sending text commands and waiting for screen text. After the phone is closed
 * they check the app's SQLite database or settings.xml in that folder directly. OrderWith, Menu
 * and Query are shared steps, and SetUpPrinting is internal so other test classes can call it. One
 * test exercises OrderTotalHelper directly, with no phone.
 */
using System;
using System.IO;
using AndroidDevice;
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Ordering.Filters;
using Shared.Ordering.Headers;
using Shared.Ordering.Helpers;
using SQLite;
using Tests.WebApi;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>
    /// Joins the xUnit "server" collection, so one ServerFixture is built for the whole collection
    /// and handed to this constructor, and these tests do not run in parallel with other classes in
    /// that collection.
    /// </summary>
    [Collection("server")]
    public class SendingTests
    {
        readonly ServerFixture server;

        public SendingTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>An order of Corner Market's with the given item codes keyed in.</summary>
        static void OrderWith(Driver phone, params string[] codes)
        {
            // Opens a new order first; each code is then keyed into the item entry field.
            Phone.StartOrder(phone);
            foreach (var code in codes)
            {
                // Types the code into the field labelled "tap to key item"; the following "enter"
                // submits it.
                phone.Send("type \"tap to key item\" " + code);
                phone.Send("enter");
                // Waits until the code shows on screen before keying the next one, so entries are
                // not sent while the previous one is still being added.
                phone.WaitFor(code);
            }
        }

        static T Query<T>(string data, string sql)
        {
            // Opens a fresh connection to the app's mobiair.db in the given data folder for each
            // call and disposes it right after, so no connection is left open when the next phone
            // starts. ExecuteScalar also runs the UPDATE in Send, with its int result ignored.
            using (var db = new SQLiteConnection(Path.Combine(data, "mobiair.db")))
                return db.ExecuteScalar<T>(sql);
        }

        static void Menu(Driver phone, string option)
        {
            // Opens the side menu and waits for the option to appear before tapping it; tapping
            // earlier could miss the menu entry.
            phone.Send("tap ☰");
            phone.WaitFor(option);
            phone.Send("tap " + option);
        }

        [Fact]
        public void Totals()
        {
            using (var phone = Phone.StartActivated(server))
            {
                OrderWith(phone, "1001", "2001");
                Menu(phone, "TOTALS");
                // WaitFor returns the screen text once it contains the given text, so the asserts
                // below read the totals page as shown.
                var screen = phone.WaitFor("page: OrderTotalView");
                Assert.Contains("row: ALL ITEMS", screen);
                // Two codes were keyed, so the ALL ITEMS row counts 2 items.
                Assert.Contains("All items | Items: 2", screen);
                Assert.Contains("row: BEVERAGES", screen);
                Assert.Contains("row: SNACKS", screen);
            }
        }

        /// <summary>
        /// Builds an in-memory line for the totals test: group id and check-in filter as given,
        /// description "&lt;group&gt; group", unit 1 with Cost1 2 and SRP1 3, the check-in quantity
        /// expected, and the quantity actually counted.
        /// </summary>
        static Item line(string group, string filter, int checkInQty, int qty) => new Item()
        {
            Qty = qty,
            UOM = 1,
            Details = new ItemDetail() { TotalGroupId = group, TotalGroupDescription = group + " group", CheckInFilter = filter, CheckInQty = checkInQty, DefaultUOM = 1, DefaultQty = 0, Cost1 = 2, SRP1 = 3 }
        };

        [Fact]
        public void CheckInTotalsCountEachStatusPerGroupWithinTheFilter()
        {
            var order = new Order();
            // Five lines fall in filter T1 and one in P1. Two lines use the empty group, one of
            // them with check-in quantity -1.
            order.Initialize(new System.Collections.Generic.List<Item>() {
                line("A", "T1", 2, 2), line("A", "T1", 2, 3), line("B", "T1", 2, 1), line("", "T1", 2, 0), line("", "T1", -1, 1), line("A", "P1", 2, 2) });
            // "general" is the name the empty group id is reported under, as the key list asserted
            // below shows.
            var helper = new OrderTotalHelper(order, "general");
            // Totals only lines whose CheckInFilter matches the abbreviation T1, so the P1 line is
            // left out.
            helper.Calculate(new CheckInFilterItem() { Abbrev = "T1" });
            var all = helper.Calculations["*"];
            // "*" is the all-groups total. For the five T1 lines it expects one each of right on
            // (2 of 2), over (3 of 2), under (1 of 2), shipped and offlist, and two completed.
            Assert.Equal((5, 1, 1, 1, 1, 1, 2), (all.Items, all.RightOn, all.Over, all.Under, all.Shipped, all.Offlist, all.Completed));
            // Keys come back in this order: "*", then A and B, then "general" for the empty group
            // id.
            Assert.Equal(new[] { "*", "A", "B", "general" }, helper.Calculations.Keys);
            Assert.Equal("A group", helper.Calculations["A"].Description);
            // Group A in T1 holds qty 2 and qty 3 at Cost1 2, so (2 + 3) × 2 = 10; the P1 line in
            // group A is not counted.
            Assert.Equal(10.0f, helper.Calculations["A"].Cost, 3);
            // With no filter every line counts, so the all-groups total rises to 6 items.
            helper.Calculate(null);
            Assert.Equal(6, helper.Calculations["*"].Items);
        }

        [Fact]
        public void Send()
        {
            // Keeps the data folder path so the database can be queried after the phone closes and
            // the same folder can be started again.
            var data = Phone.ActivatedData(server);
            using (var phone = Phone.Start(server, data))
            {
                phone.WaitFor("page: HeaderView", 30000);
                OrderWith(phone, "1001");
                phone.Send("tap SEND");
                // Tapping SEND opens the selection list, where the new order is listed as READY TO
                // SEND.
                Assert.Contains("READY TO SEND", phone.WaitFor("page: SelectView"));
                phone.Send("tap SEND SELECTED");
                phone.WaitFor("page: SendMultipleView");
                // Waits for the send to finish on the multiple-send page before leaving it.
                phone.WaitFor("| SENT");
                phone.Send("tap DONE");
                Assert.Contains("| SENT", phone.WaitFor("page: HeaderView"));
            }
            // A successful send leaves exactly one order marked Sent and Locked, with Synced later
            // than Modified.
            Assert.Equal(1, Query<int>(data, "select count(*) from \"Order\" where Sent and Locked and Synced > Modified"));

            // sent more than the configured 7 days ago: purged at the next start
            Query<int>(data, "update \"Order\" set SentOn = " + DateTime.Now.AddDays(-8).Ticks);
            // Restarting on the same folder runs the purge; with no orders left the order list
            // shows its empty prompt.
            using (var phone = Phone.Start(server, data))
                Assert.Contains("TAP HERE TO START", phone.WaitFor("page: HeaderView", 30000));
            // The sent order's row is gone from the Order table, not just hidden.
            Assert.Equal(0, Query<int>(data, "select count(*) from \"Order\""));
        }

        [Fact]
        public void SendWithServerDownFails()
        {
            // Keys the order against the working server first, so only the send runs against the
            // unreachable URL.
            var data = Phone.ActivatedData(server);
            using (var phone = Phone.Start(server, data))
            {
                phone.WaitFor("page: HeaderView", 30000);
                OrderWith(phone, "1001");
            }
            // Same data folder, but ServerUrl is pointed at Down.Url so the send cannot reach a
            // server.
            using (var phone = Phone.Start(server, data, o => o.ServerUrl = Down.Url))
            {
                phone.WaitFor("page: HeaderView", 30000);
                phone.Send("tap SEND");
                phone.WaitFor("page: SelectView");
                phone.Send("tap SEND SELECTED");
                // Uses a 30 second wait because the failure appears only after the send attempt
                // gives up.
                phone.WaitFor("SEND FAILED - TAP TO RETRY", 30000);
            }
            // A failed send must leave the order neither Sent nor Locked, so it can be sent again.
            Assert.Equal(0, Query<int>(data, "select count(*) from \"Order\" where Sent or Locked"));
        }

        [Fact]
        public void BackgroundSync()
        {
            // The first run creates data offline from sync's point of view; the second run only
            // idles so that background sync can push it.
            var data = Phone.ActivatedData(server);
            using (var phone = Phone.Start(server, data))
            {
                phone.WaitFor("page: HeaderView", 30000);
                OrderWith(phone, "1001");
            }
            // One order row plus one item row are Modified later than they were Synced after
            // keying code 1001.
            Assert.Equal(2, Query<int>(data, "select (select count(*) from \"Order\" where Synced < Modified) + (select count(*) from Item where Synced < Modified)"));
            using (var phone = Phone.Start(server, data))
            {
                phone.WaitFor("page: HeaderView", 30000);
                // Leaves the app idle for 5 seconds on the order list so the background sync can
                // run.
                phone.Send("wait 5000");
            }
            // The same two rows now have Synced later than Modified, with no send performed.
            Assert.Equal(2, Query<int>(data, "select (select count(*) from \"Order\" where Synced > Modified) + (select count(*) from Item where Synced > Modified)"));
        }

        /// <summary>Pairs ZQ520 and picks the 2 inch label and 3 inch receipt from the order list's menu.</summary>
        internal static void SetUpPrinting(Driver phone)
        {
            // Each choice returns to PrintSetupView, which is awaited before the next setting is
            // opened so taps do not land on the wrong page.
            Menu(phone, "PRINT SETUP");
            phone.WaitFor("page: PrintSetupView");
            phone.Send("tap CURRENTLY SELECTED PRINTER");
            phone.WaitFor("row: ZQ520");
            phone.Send("tap ZQ520");
            phone.WaitFor("page: PrintSetupView");
            phone.Send("tap LABEL FORMAT");
            phone.WaitFor("row: 2 INCH LABEL");
            phone.Send("tap 2 INCH LABEL");
            phone.WaitFor("page: PrintSetupView");
            phone.Send("tap RECEIPT FORMAT");
            phone.WaitFor("row: 3 INCH RECEIPT");
            phone.Send("tap 3 INCH RECEIPT");
            phone.WaitFor("page: PrintSetupView");
        }

        [Fact]
        public void PrintSetup()
        {
            var data = Phone.ActivatedData(server);
            // The options callback adds a ZQ520 to the printers the phone can pair with; without
            // it the printer list would not offer it.
            using (var phone = Phone.Start(server, data, o => o.Printers.Add("ZQ520")))
            {
                phone.WaitFor("page: HeaderView", 30000);
                SetUpPrinting(phone);
                // Toggles label auto-printing; the check after both runs finds it stored in
                // settings.xml as PrintOnDemand true.
                phone.Send("tap AUTO PRINT LABELS");
            }
            // A second start on the same folder shows whether the printer, label and receipt
            // choices were saved.
            using (var phone = Phone.Start(server, data, o => o.Printers.Add("ZQ520")))
            {
                phone.WaitFor("page: HeaderView", 30000);
                Menu(phone, "PRINT SETUP");
                var screen = phone.WaitFor("page: PrintSetupView");
                Assert.Contains("label: ZQ520", screen);
                Assert.Contains("label: 2 INCH LABEL", screen);
                Assert.Contains("label: 3 INCH RECEIPT", screen);
            }
            // Reads settings.xml from the data folder after the phone is closed.
            Assert.Contains("<PrintOnDemand>true</PrintOnDemand>", File.ReadAllText(Path.Combine(data, "settings.xml")));
        }

        [Fact]
        public void Printing()
        {
            var data = Phone.ActivatedData(server);
            using (var phone = Phone.Start(server, data, o => o.Printers.Add("ZQ520")))
            {
                phone.WaitFor("page: HeaderView", 30000);
                SetUpPrinting(phone);
                // Same toggle as in PrintSetup; "back" then leaves the setup page for the order
                // list.
                phone.Send("tap AUTO PRINT LABELS");
                phone.Send("back");
                phone.WaitFor("page: HeaderView");
                OrderWith(phone, "1001", "2001");
                // "printer" returns what the emulated printer has received; keying the first items
                // does not print the Orange Juice label.
                Assert.DoesNotContain("Orange Juice", phone.Send("printer"));
                // a rescan prints the item's label by itself
                phone.Send("type \"tap to key item\" 1001");
                phone.Send("enter");
                // Printing is given a second before the printer output is read.
                phone.Send("wait 1000");
                Assert.Contains("Orange Juice", phone.Send("printer"));
                // Prints the receipt, then the tags, waiting after each so both reach the printer
                // before its output is read.
                Menu(phone, "PRINT RECEIPT");
                phone.Send("wait 1000");
                Menu(phone, "PRINT TAGS");
                phone.Send("wait 2000");
                var printed = phone.Send("printer");
                Assert.Contains("RECEIPT", printed);
                Assert.Contains("1001 Orange Juice", printed);
                // The tag shows the suggested retail price 18.00 for the keyed item.
                Assert.Contains("SRP 18.00", printed);
            }
            // Both keyed items end with Printed set in the database.
            Assert.Equal(2, Query<int>(data, "select count(*) from Item where Printed"));
        }
    }
}
