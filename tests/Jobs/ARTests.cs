/*
 * Drives the app on a phone through AndroidDevice.Driver against the shared server fixture. Send
 * issues text commands such as tap, type and back, while WaitFor and Show return the screen as
 * text lines (page:, label:, row:) that the asserts search. Each test opens Accounts Receivable
 * for a customer through Phone.StartHeader. Apply records a 200.00 payment and spreads it over
 * Corner Market's two invoices, and ARMenu and Invoices both start from it.
 */
using AndroidDevice;
using Tests.WebApi;
using Xunit;

namespace Tests.Jobs
{
    [Collection("server")]
    public class ARTests
    {
        /// <summary>
        /// Given by xUnit from the "server" collection, so one fixture serves every test in that
        /// collection.
        /// </summary>
        readonly ServerFixture server;

        public ARTests(ServerFixture server)
        {
            this.server = server;
        }

        static string OpenAR(Driver phone, string customer = "Corner Market") => Phone.StartHeader(phone, "Accounts Receivable", "ARMenuView", customer);

        /// <summary>200.00 cash; 100.00 applied to INV-9001 and INV-9002 paid in full.</summary>
        static string Apply(Driver phone)
        {
            phone.Send("tap Payment");
            phone.WaitFor("page: ARPaymentView");
            // A type command names the field by the text it shows, and its digits are read as
            // cents, so 20000 becomes 200.00 and 10000 becomes 100.00.
            phone.Send("type \"\" 20000");
            phone.Send("tap DONE");
            phone.WaitFor("page: ARMenuView");
            phone.Send("tap Invoices");
            phone.WaitFor("page: ARInvoiceListView");
            phone.Send("tap INV-9001");
            phone.WaitFor("page: ARPayInvoiceView");
            phone.Send("type \"\" 10000");
            // INV-9001 is 250.00, so applying 100.00 leaves 150.00 unpaid.
            Assert.Contains("label: Unpaid: \nlabel: 150.00", phone.Show());
            phone.Send("tap APPLY");
            phone.WaitFor("page: ARInvoiceListView");
            phone.Send("tap INV-9002");
            phone.WaitFor("page: ARPayInvoiceView");
            // Pay In Full fills in INV-9002's 100.00, which brings the applied total to the 200.00
            // paid.
            phone.Send("tap Pay In Full");
            phone.Send("tap APPLY");
            return phone.WaitFor("page: ARInvoiceListView");
        }

        [Fact]
        public void ARMenu()
        {
            using (var phone = Phone.StartActivated(server))
            {
                var screen = OpenAR(phone);
                // 350.00 equals the 250.00 and 100.00 of the two invoices that Invoices lists.
                Assert.Contains("row: Balance | 350.00", screen);
                Assert.Contains("row: Terms | Net 30", screen);
                Assert.Contains("label: Total All Invoices:", screen);
                phone.Send("tap Receipt");
                Assert.Contains("Receipt given", phone.WaitFor("page: InstructionCheckBoxView"));
                phone.Send("back");
                phone.WaitFor("page: ARMenuView");
                Apply(phone);
                phone.Send("tap DONE");
                // Back on the menu the 200.00 shows; after CLEAR / START OVER is confirmed, it is
                // gone.
                phone.WaitFor("label: 200.00");
                phone.Send("tap CLEAR / START OVER");
                phone.WaitFor("Are you sure you want to clear all payment information?");
                phone.Send("tap Yes");
                Assert.DoesNotContain("200.00", phone.WaitFor("page: ARMenuView"));
            }
        }

        [Fact]
        public void Payment()
        {
            using (var phone = Phone.StartActivated(server))
            {
                OpenAR(phone);
                phone.Send("tap Payment");
                phone.WaitFor("page: ARPaymentView");
                phone.Send("type \"\" 5000");
                // 50.00 goes into the empty field and 25.00 into the next one. Retyping 5000 into
                // the field showing 50.00 leaves it at 50.00, so Paid is 75.00.
                phone.Send("type \"0.00\" 2500");
                phone.Send("type \"50.00\" 5000");
                Assert.Contains("label: Paid: \nlabel: 75.00\nlabel: Balance: \nlabel: -75.00", phone.Show());
                phone.Send("tap DONE");
                // DONE is refused with this message until a check number is typed; after that, it
                // returns to the menu.
                phone.WaitFor("When paying by check, you must enter a check number.");
                phone.Send("tap Okay");
                phone.Send("type \"\"#3 1234");
                phone.Send("tap DONE");
                phone.WaitFor("page: ARMenuView");
            }
        }

        [Fact]
        public void Invoices()
        {
            using (var phone = Phone.StartActivated(server))
            {
                OpenAR(phone);
                var screen = Apply(phone);
                Assert.Contains("row: #INV-9001 | 2026-11-02 | Invoice 9001 | 250.00 | 100.00", screen);
                Assert.Contains("row: #INV-9002 | 2026-11-20 | Invoice 9002 | 100.00 | 100.00", screen);
                Assert.Contains("label: Applied:\nlabel: 200.00\nlabel: Paid: \nlabel: 200.00\nlabel: Difference:\nlabel: 0.00", screen);
                // Reopened and applied again, an invoice keeps what it had.
                phone.Send("tap INV-9001");
                phone.WaitFor("page: ARPayInvoiceView");
                phone.Send("tap APPLY");
                Assert.Contains("row: #INV-9001 | 2026-11-02 | Invoice 9001 | 250.00 | 100.00", phone.WaitFor("page: ARInvoiceListView"));
            }
        }

        [Fact]
        public void SendAR()
        {
            using (var phone = Phone.StartActivated(server))
            {
                // Praia Deli's invoice, so the other tests keep Corner Market's open.
                OpenAR(phone, "Praia Deli");
                phone.Send("tap Payment");
                phone.WaitFor("page: ARPaymentView");
                phone.Send("type \"\" 8000");
                phone.Send("tap DONE");
                phone.WaitFor("page: ARMenuView");
                phone.Send("tap Invoices");
                phone.WaitFor("INV-9102");
                phone.Send("tap INV-9102");
                phone.WaitFor("page: ARPayInvoiceView");
                phone.Send("tap Pay In Full");
                phone.Send("tap APPLY");
                phone.Send("tap DONE");
                phone.WaitFor("page: ARMenuView");
                // SEND lists what can be sent, and once the selected row shows SENT, DONE returns
                // to HeaderView. Reopening the customer then shows a balance of 0.00, with
                // INV-9102 no longer listed.
                phone.Send("tap SEND");
                phone.WaitFor("page: SelectView");
                phone.Send("tap SEND SELECTED");
                phone.WaitFor("| SENT");
                phone.Send("tap DONE");
                phone.WaitFor("page: HeaderView");
                Assert.Contains("row: Balance | 0.00", OpenAR(phone, "Praia Deli"));
                phone.Send("tap Invoices");
                Assert.DoesNotContain("INV-9102", phone.WaitFor("page: ARInvoiceListView"));
            }
        }
    }
}
