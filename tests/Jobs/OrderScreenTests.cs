/*
 * Drives the app's order screen on an activated device served by the shared server fixture, and
 * asserts on the screen text that Send, Show and WaitFor return. Open and Key are the shared
 * steps: Open reaches an order either through Phone.StartOrder or through the Counts type and one
 * of its kinds, and Key types an item code and waits for text proving it landed. The tests depend
 * on the order of their commands. Each WaitFor holds back the next tap until the screen it needs
 * is showing, so a tap never hits a page that has not appeared.
 */
using System;
using AndroidDevice;
using Tests.WebApi;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>
    /// Puts the class in the xunit "server" collection, so its tests run one at a time and receive
    /// the same ServerFixture through the constructor.
    /// </summary>
    [Collection("server")]
    public class OrderScreenTests
    {
        readonly ServerFixture server;

        public OrderScreenTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>An open order of Corner Market; a kind is one of the "Counts" types.</summary>
        internal static string Open(Driver phone, string kind = null, string shows = "page: OrderView")
        {
            // With no kind, Phone.StartOrder takes the Order type. Otherwise the steps go through
            // the Counts tile to the named kind, and the final wait uses the longer timeout.
            if (kind == null)
                return Phone.StartOrder(phone);
            phone.Send("tap START");
            phone.WaitFor("North Route");
            phone.Send("tap North Route");
            phone.WaitFor("Corner Market");
            phone.Send("tap Corner Market");
            phone.WaitFor("Counts");
            phone.Send("tap Counts");
            // The kind's tile must be on screen before it is tapped by name.
            phone.WaitFor(kind);
            phone.Send("tap " + kind);
            return phone.WaitFor(shows, 30000);
        }

        static string Key(Driver phone, string code, string shows)
        {
            // "tap to key item" is the entry's placeholder text, which lets the type command find
            // the field. After enter, the method waits for shows and returns that screen, so shows
            // should be text that appears only once the item or its popup is there.
            phone.Send("type \"tap to key item\" " + code);
            phone.Send("enter");
            return phone.WaitFor(shows);
        }

        [Fact]
        public void OrderScreenForEachHeaderType()
        {
            using (var phone = Phone.StartActivated(server))
            {
                // The default Open gives the one standard order; keying 1002 then raises the item
                // count to 1.
                Assert.Contains("ORDER - STANDARD ORDER", Open(phone));
                Assert.Contains("Items: 1", Key(phone, "1002", "UOM"));
                // Each pair is a Counts kind and a label that item 1002's tile shows under that
                // kind. Finding that label after keying checks the tile layout for each header
                // type.
                foreach (var (kind, tile) in new[] { ("Multiple Qty Count", "EA"), ("Par Order", "ON HAND"), ("Par Build Order", "ON HAND"), ("Par Percent Order", "PAR %"), ("Par Multiple Count", "EA") })
                {
                    // Goes back to HeaderView between kinds, so each Open starts from the home
                    // screen.
                    phone.Send("tap BACK");
                    phone.WaitFor("page: HeaderView");
                    // the par multiple count opens the camera first
                    Open(phone, kind, kind == "Par Multiple Count" ? "popup: CameraScanner" : "page: OrderView");
                    // Closes the camera popup, so the following wait finds OrderView.
                    if (kind == "Par Multiple Count")
                        phone.Send("tap X");
                    // The header reads "COUNTS - " plus the kind in capitals, e.g. "COUNTS - PAR
                    // ORDER".
                    Assert.Contains("COUNTS - " + kind.ToUpper(), phone.WaitFor("page: OrderView"));
                    Key(phone, "1002", tile);
                }
                // the par multiple count's third plus, its ORDER column
                phone.Send("tap \"tile_qty_plus\"#3");
                // The regex allows any number of image lines between the ORDER label and "label:
                // 1", so a single plus tap is enough to make it pass.
                Assert.Matches(@"label: ORDER\n(image.*\n)*label: 1\n", phone.Show());
            }
        }

        [Fact]
        public void KeyOrScanAnItemCode()
        {
            using (var phone = Phone.StartActivated(server))
            {
                Open(phone);
                // Sends an enter with the entry still empty. The Key that follows must still add
                // item 1002.
                phone.Send("enter");
                Key(phone, "1002", "Grape Juice");
                phone.Send("wait 500");
                phone.Send("scan 7890000010027");
                // Scanning 1002's barcode brings its quantity to 1. The trailing space keeps
                // "Quantity: 1 " from matching 10 or 12.
                phone.WaitFor("Quantity: 1 ");
                // Keying 5 sets the quantity to 5, and the cost then reads $125.00, that is 5 ×
                // $25.00.
                Assert.Contains("Cost: $125.00", Key(phone, "5", "Quantity: 5 "));
                Assert.DoesNotContain("QUEUED", phone.Show());

                // Item 3001 shows as UNORDERABLE. Confirming the prompt takes it off again, so the
                // count stays at 1.
                Key(phone, "3001", "UNORDERABLE");
                phone.Send("tap Old Cola");
                phone.WaitFor("This item is unorderable");
                phone.Send("tap Yes");
                Assert.DoesNotContain("Old Cola", phone.WaitFor("Items: 1 "));

                // This code brings up MultipleItemListView instead of a line. Choosing one entry
                // from that list adds the second item.
                Key(phone, "7890000039999", "page: MultipleItemListView");
                phone.Send("tap Guava Juice 2 L");
                phone.WaitFor("Items: 2 ");
            }
        }

        [Fact]
        public void CameraScan()
        {
            using (var phone = Phone.StartActivated(server))
            {
                Open(phone);
                // The barcode icon opens the camera popup, and "camera" feeds it a barcode.
                // Closing the popup leaves one item on the order.
                phone.Send("tap circle_barcode");
                phone.WaitFor("popup: CameraScanner");
                phone.Send("camera 7890000010027");
                phone.WaitFor("Grape Juice");
                phone.Send("tap X");
                Assert.Contains("Items: 1 ", phone.WaitFor("page: OrderView"));
                phone.Send("tap BACK");
                phone.WaitFor("page: HeaderView");
                // Par Multiple Count opens straight into the camera, so the wait is for the popup
                // and not OrderView.
                Open(phone, "Par Multiple Count", "popup: CameraScanner");
            }
        }

        [Fact]
        public void ItemTiles()
        {
            using (var phone = Phone.StartActivated(server))
            {
                Open(phone);
                Key(phone, "1002", "UOM");
                // Tapping the tile's quantity raises it from 0 to 1, and the minus image lowers it
                // back to 0.
                phone.Send("tap 0");
                phone.WaitFor("Quantity: 1 ");
                phone.Send("tap stream Shared.Resources.Images.qty_minus_v2.png");
                phone.WaitFor("Quantity: 0 ");
                phone.Send("tap 0");
                phone.WaitFor("Quantity: 1 ");
                // Tapping UOM switches the unit. The wait checks EA together with the $2.10 cost.
                phone.Send("tap UOM");
                Assert.Contains("EA", phone.WaitFor("Cost: $2.10"));

                Key(phone, "1001", "HISTORY 5");
                phone.Send("tap HISTORY 5");
                phone.WaitFor("INV-9001");
                phone.Send("tap X");

                Key(phone, "2001", "PREBOOK 4");
                phone.Send("tap PREBOOK 4");
                phone.WaitFor("popup: PrebookPopup");
                phone.Send("tap X");
                phone.Send("tap COMPONENTS");
                phone.WaitFor("Chips bag 100 g");
                phone.Send("tap X");

                // By now the order holds 1002, 1001 and 2001. Swiping right and confirming deletes
                // Cassava Chips and leaves 2 items.
                phone.Send("swipe right Cassava Chips");
                phone.WaitFor("Delete Item?");
                phone.Send("tap Yes");
                Assert.DoesNotContain("Cassava Chips", phone.WaitFor("Items: 2 "));

                Key(phone, "3003", "Guava Juice 2 L");
                phone.Send("tap logo.png");
                // The image popup shows the item's picture path.
                Assert.Contains("/assets/logo.png", phone.WaitFor("popup: ItemImagePopup"));
            }
        }

        [Fact]
        public void ItemDetail()
        {
            using (var phone = Phone.StartActivated(server))
            {
                Open(phone);
                Key(phone, "1002", "Grape Juice");
                phone.Send("tap Grape Juice");
                phone.WaitFor("page: DetailView");
                // Tapping the empty star turns it into a filled one.
                phone.Send("tap ☆");
                phone.WaitFor("★");
                phone.Send("tap 20 @ $29.00");
                // Send's reply and the wait's screen are joined, so the quantity is found
                // whichever of the two carries it.
                Assert.Contains("Quantity: 20 ", phone.Send("tap DONE") + phone.WaitFor("page: OrderView"));

                Key(phone, "1001", "Orange Juice");
                phone.Send("tap Orange Juice");
                phone.WaitFor("row: Pulp");
                phone.Send("tap Pulp");
                phone.WaitFor("page: OptionListView");
                phone.Send("tap With pulp");
                phone.WaitFor("Pulp | With pulp");
                phone.Send("tap 3");
                phone.Send("tap DONE");
                // The wait expects 23, which is the 20 of item 1002 plus these 3.
                phone.WaitFor("Quantity: 23 ");

                Key(phone, "3002", "Guava Juice 1 L");
                phone.Send("tap Guava Juice 1 L");
                phone.WaitFor("row: Caps");
                phone.Send("tap Caps");
                phone.WaitFor("page: OptionListQtyView");
                phone.Send("tap circle_plus");
                phone.Send("tap circle_plus");
                phone.Send("tap COMPLETE");
                // Two plus taps in OptionListQtyView record the Caps option as RED:2.
                phone.WaitFor("Caps | RED:2");
                phone.Send("tap Case deals");
                phone.WaitFor("page: QuantityBreakView");
                phone.Send("tap 12 @ $18.00");
                // Picking a quantity break keeps the Caps choice made before it. DONE then takes
                // the wait to 35, which is 23 plus 12.
                Assert.Contains("Caps | RED:2", phone.WaitFor("page: DetailView"));
                phone.Send("tap DONE");
                phone.WaitFor("Quantity: 35 ");
            }
        }

        [Fact]
        public void PrintTag()
        {
            // The setup adds a printer named ZQ520 to the device options before start.
            using (var phone = Phone.StartActivated(server, o => o.Printers.Add("ZQ520")))
            {
                Open(phone);
                Key(phone, "1002", "Grape Juice");
                phone.Send("tap Grape Juice");
                phone.WaitFor("page: DetailView");
                SendingTests.SetUpPrinting(phone);
                phone.Send("back");
                phone.WaitFor("page: DetailView");
                phone.Send("tap ☰");
                phone.WaitFor("PRINT TAG");
                phone.Send("tap PRINT TAG");
                phone.Send("wait 1000");
                // After a second, "printer" returns what was printed, and it must hold the code
                // and name on their own lines.
                Assert.Contains("1002\nGrape Juice\n", phone.Send("printer"));
            }
        }

        [Fact]
        public void SortItems()
        {
            using (var phone = Phone.StartActivated(server))
            {
                Open(phone);
                Key(phone, "2002", "Cheese Bread");
                Key(phone, "1001", "Orange Juice");
                Key(phone, "1002", "Grape Juice");
                phone.Send("tap BACK");
                phone.WaitFor("page: HeaderView");
                phone.Send("wait 1000"); // the list takes one tap a second
                phone.Send("tap ORDER - STANDARD ORDER");
                // by default, the last modified line first
                var screen = phone.WaitFor("Cheese Bread");
                Assert.True(screen.IndexOf("Grape Juice") < screen.IndexOf("Orange Juice") && screen.IndexOf("Orange Juice") < screen.IndexOf("Cheese Bread"), screen);
                phone.Send("tap ☰");
                phone.WaitFor("SORT BY");
                phone.Send("tap SORT BY");
                // The popup marks DESCENDING (DEFAULT) as chosen, with a done icon two lines
                // below.
                Assert.Matches(@"DESCENDING \(DEFAULT\)\n.*\n.*circle_done", phone.WaitFor("popup: OrderSortPopup"));
                phone.Send("tap ITEM NUMBER");
                phone.Send("tap ASCENDING");
                phone.Send("tap OKAY");
                screen = phone.WaitFor("page: OrderView");
                // Item number ascending puts 1001 Orange before 1002 Grape before 2002 Cheese
                // Bread.
                Assert.True(screen.IndexOf("Orange Juice") < screen.IndexOf("Grape Juice") && screen.IndexOf("Grape Juice") < screen.IndexOf("Cheese Bread"), screen);
            }
        }

        [Fact]
        public void DeleteItemOrOrder()
        {
            using (var phone = Phone.StartActivated(server))
            {
                Open(phone);
                Key(phone, "1001", "Orange Juice");
                Key(phone, "1002", "Grape Juice");
                phone.Send("tap Grape Juice");
                phone.WaitFor("page: DetailView");
                phone.Send("tap ☰");
                // DELETE from DetailView's menu removes only that line, leaving 1 item.
                phone.Send("tap DELETE");
                phone.WaitFor("alert:");
                phone.Send("tap Yes");
                Assert.DoesNotContain("Grape Juice", phone.WaitFor("Items: 1 "));

                phone.Send("tap ☰");
                // The same menu item on OrderView asks to delete the whole order, and Yes returns
                // to HeaderView.
                phone.Send("tap DELETE");
                phone.WaitFor("delete this entire order");
                phone.Send("tap Yes");
                phone.WaitFor("page: HeaderView");
            }
        }

        [Fact]
        public void MultipleQuantityCounting()
        {
            using (var phone = Phone.StartActivated(server))
            {
                Open(phone, "Multiple Qty Count");
                phone.Send("scan 7890000010027");
                phone.WaitFor("Grape Juice");
                // Scans are half a second apart, and the last one repeats the first barcode.
                foreach (var code in new[] { "012345000065", "012345000065", "7890000010027" })
                {
                    phone.Send("wait 500");
                    phone.Send("scan " + code);
                }
                phone.Send("wait 1000");
                // Expects an EA column reading 2 and a CS column reading 1, with image lines
                // allowed between each label and its number.
                Assert.Matches(@"label: EA\n(image.*\n)*label: 2\nlabel: CS\n(image.*\n)*label: 1\n", phone.Show());
            }
        }
    }
}
