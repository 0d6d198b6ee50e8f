/*
 * Drives delivery check-in on a phone driver against the shared test server and asserts on the
 * screen text each step waits for. StartCheckIn walks from the home screen through group, customer
 * and order type to the tote filter page. One test finds totes and packages by scan and by typed
 * text. The other scans items through their statuses, checks the filter and totals, and ends with
 * a scan in the wrong tote.
 */
using Tests.WebApi;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>
    /// Test classes in the same xUnit collection are not run in parallel with each other, so these
    /// phone sessions do not overlap with those of the other server tests.
    /// </summary>
    [Collection("server")]
    public class CheckInTests
    {
        readonly ServerFixture server;

        public CheckInTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>A new check-in order for Corner Market, at its first level of totes.</summary>
        AndroidDevice.Driver StartCheckIn()
        {
            var phone = Phone.StartActivated(server);
            phone.Send("tap START");
            phone.WaitFor("North Route");
            phone.Send("tap North Route");
            phone.WaitFor("Corner Market");
            phone.Send("tap Corner Market");
            phone.WaitFor("Delivery Check-In");
            phone.Send("tap Delivery Check-In");
            phone.WaitFor("page: CheckInFilterView");
            return phone;
        }

        [Fact]
        public void CheckInFilters()
        {
            using (var phone = StartCheckIn())
            {
                // Tote 2 is waited for and Tote 1 is checked in the same screen text, so both
                // totes are listed with zero counts before anything is scanned.
                var screen = phone.WaitFor("Tote 2 (0/0)");
                Assert.Contains("Tote 1 (0/0)", screen);
                // A scanned code finds its tote whatever its case.
                phone.Send("tap circle_barcode");
                phone.WaitFor("popup: CameraScanner");
                phone.Send("camera TOTE 2");
                phone.WaitFor("Package 1 (0/0)");
                phone.Send("back");
                phone.WaitFor("Tote 1 (0/0)");
                phone.Send("type \"search or scan tote/package\" tote 2");
                // Typing alone narrows the list: Tote 1 is gone before enter opens the match.
                Assert.DoesNotContain("Tote 1", phone.Show());
                phone.Send("enter");
                phone.WaitFor("Package 1 (0/0)");
                phone.Send("tap Package 1");
                Assert.Contains("DELIVERY CHECK-IN", phone.WaitFor("INCOMPLETE"));
                // A code the supplier does not know stays listed, without details, as the list is rebuilt.
                phone.Send("scan 999999");
                phone.WaitFor("label: 999999");
                phone.Send("tap INCOMPLETE");
                Assert.Contains("label: 999999", phone.WaitFor("label: ALL"));
            }
        }

        [Fact]
        public void CheckIn()
        {
            using (var phone = StartCheckIn())
            {
                phone.WaitFor("Tote 1");
                phone.Send("tap Tote 1");
                phone.WaitFor("INCOMPLETE");
                // Each scan of 1001 moves its status on: SHIPPED after the first, UNDER after the
                // second, RIGHT ON after the third.
                phone.Send("scan 1001");
                phone.WaitFor("SHIPPED");
                phone.Send("scan 1001");
                phone.WaitFor("UNDER");
                phone.Send("scan 1001");
                phone.WaitFor("RIGHT ON");
                phone.Send("scan 1002");
                phone.WaitFor("Grape Juice");
                // UPC-E 01234565 is 1002's UPC-A 012345000065
                phone.Send("scan 01234565");
                phone.WaitFor("Quantity: 3");
                phone.Send("scan 01234565");
                // The second UPC-E scan turns 1002 to OVER, and the order then holds two items
                // with quantity 4.
                var screen = phone.WaitFor("OVER");
                Assert.Contains("Items: 2  Quantity: 4", screen);
                phone.Send("tap INCOMPLETE");
                screen = phone.WaitFor("ALL");
                // The filter reached from INCOMPLETE keeps Grape Juice, which is over, and drops
                // Orange Juice, which reached RIGHT ON.
                Assert.Contains("Grape Juice", screen);
                Assert.DoesNotContain("Orange Juice", screen);
                phone.Send("wait 1000"); // the shortcut takes one tap a second
                phone.Send("tap ALL");
                phone.WaitFor("Orange Juice");
                phone.Send("tap ☰");
                phone.WaitFor("TOTALS");
                phone.Send("tap TOTALS");
                // The totals row counts 1001 as right on and 1002 as over, with none under.
                Assert.Contains("row: Check-in | Right on: 1  Over: 1  Under: 0", phone.WaitFor("page: OrderTotalView"));
                phone.Send("back");
                phone.WaitFor("Orange Juice");
                phone.Send("tap DONE");
                phone.WaitFor("Tote 1 (1/2)");
                phone.Send("tap Tote 2");
                phone.WaitFor("Package 1");
                phone.Send("tap Package 1");
                phone.WaitFor("INCOMPLETE");
                phone.Send("scan 1001");
                // 1001 was checked in under Tote 1, so scanning it in Tote 2's package raises a
                // Wrong Tote alert instead of counting it.
                Assert.Contains("Wrong Tote", phone.WaitFor("alert:"));
            }
        }
    }
}
