/*
 * Exercises order instructions on the phone. It lists them, answers each kind through its own
 * page, reaches them from the order popup and the dashboard, and checks that unanswered required
 * ones hold an order back. Most tests go through OpenInstructions, which starts a delivery order
 * and opens the instruction page from the ☰ menu. AnswerEachKind reuses one data folder across two
 * phone starts, so the second session sees what the first saved. The last test checks the same
 * rule directly on the shared model types without a phone.
 */
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers;
using Shared.ViewCellModels.Instrucitons;
using Tests.WebApi;
using Xunit;

namespace Tests.Jobs
{
    [Collection("server")]
    public class InstructionTests
    {
        readonly ServerFixture server;

        public InstructionTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Callers bring the phone to the home screen first; this returns once InstructionView is
        /// showing.
        /// </summary>
        static void OpenInstructions(AndroidDevice.Driver phone)
        {
            Phone.StartOrder(phone, "Delivery Order");
            phone.Send("tap ☰");
            phone.WaitFor("ORDER INSTRUCTIONS");
            phone.Send("tap ORDER INSTRUCTIONS");
            phone.WaitFor("page: InstructionView");
        }

        [Fact]
        public void InstructionList()
        {
            using (var phone = Phone.StartActivated(server))
            {
                OpenInstructions(phone);
                var screen = phone.Show();
                // Before any answer the checkbox row reads No; the other rows are only checked to
                // be listed.
                Assert.Contains("row: Delivered to the dock | No", screen);
                foreach (var row in new[] { "Call ahead", "Delivery date", "Note for the driver", "Terms of sale", "Customer signature" })
                    Assert.Contains("row: " + row, screen);
            }
        }

        /// <summary>Rows are tapped a second apart: the list takes closer taps as one.</summary>
        [Fact]
        public void AnswerEachKind()
        {
            var data = Phone.ActivatedData(server);
            using (var phone = Phone.Start(server, data))
            {
                phone.WaitFor("page: HeaderView", 30000);
                OpenInstructions(phone);
                phone.Send("tap Delivered to the dock");
                // Tapping a checkbox row flips it straight to Yes without opening a page.
                phone.WaitFor("Delivered to the dock | Yes");
                phone.Send("wait 1000");
                phone.Send("tap Call ahead");
                // Call ahead shows its text in a popup that is dismissed with Okay.
                phone.WaitFor("Call the store 30 minutes before arrival.");
                phone.Send("tap Okay");
                phone.Send("wait 1000");
                phone.Send("tap Delivery date");
                phone.WaitFor("page: InstructionDateView");
                phone.Send("tap COMPLETE");
                phone.Send("wait 1000");
                phone.Send("tap Note for the driver");
                phone.WaitFor("page: InstructionMessageView");
                phone.Send("tap OKAY");
                phone.Send("wait 1000");
                phone.Send("tap Terms of sale");
                phone.WaitFor("PDF document, 1 page(s)");
                phone.Send("tap COMPLETE");
                phone.Send("wait 1000");
                phone.Send("tap Customer signature");
                phone.WaitFor("page: InstructionSignatureView");
                // Completing before drawing is refused with a prompt; after Okay the test draws
                // and completes again.
                phone.Send("tap COMPLETE");
                phone.WaitFor("Please sign before completing.");
                phone.Send("tap Okay");
                phone.Send("draw");
                phone.Send("wait 600");
                phone.Send("tap COMPLETE");
                var screen = phone.WaitFor("page: InstructionView");
                // Each answered row now shows a value starting with a digit where an unanswered
                // one would show No.
                Assert.Matches(@"row: Call ahead \| \d", screen);
                Assert.Matches(@"row: Delivery date \| \d", screen);
                Assert.Matches(@"row: Note for the driver \| \d", screen);
                Assert.Matches(@"row: Terms of sale \| \d", screen);
                Assert.Contains("row: Customer signature | iVBORw0KGgo", screen); // a PNG

                // Saved with the header: the order, kept for its item, lists as answered.
                phone.Send("back");
                phone.Send("type \"tap to key item\" 2001");
                phone.Send("enter");
                phone.WaitFor("Items: 1");
                phone.Send("back");
                Assert.Contains("DELIVERY ORDER", phone.WaitFor("page: HeaderView"));
            }
            // The order popup's instruction entry opens them again, the signature kept.
            using (var phone = Phone.Start(server, data))
            {
                // Every required instruction was answered in the first session, so the order no
                // longer shows MISSING REQUIREMENTS, unlike in RequiredInstructionBlocksSending.
                Assert.DoesNotContain("MISSING REQUIREMENTS", phone.WaitFor("DELIVERY ORDER", 30000));
                phone.Send("longpress DELIVERY ORDER");
                phone.WaitFor("popup: OrderHeaderPopup");
                phone.Send("tap ORDER INSTRUCTIONS");
                Assert.Contains("row: Customer signature | iVBORw0KGgo", phone.WaitFor("page: InstructionView"));
            }
        }

        /// <summary>The Quick Order dashboard's "meta" tiles: the instruction list, or one instruction by its key.</summary>
        [Fact]
        public void DashboardInstructions()
        {
            using (var phone = Phone.StartDashboard(server))
            {
                phone.Send("tap INSTRUCTIONS");
                // The dashboard's instruction list has its own checkbox, unanswered at No.
                Assert.Contains("row: Gate code given | No", phone.WaitFor("page: InstructionView"));
                phone.Send("back");
                phone.WaitFor("page: OrderDashboardView");
                phone.Send("tap ☰");
                phone.WaitFor("Gate code");
                phone.Send("tap Gate code");
                // Picking the instruction by key from the ☰ menu opens its checkbox page directly
                // instead of the list.
                Assert.Contains("Gate code given", phone.WaitFor("page: InstructionCheckBoxView"));
            }
        }

        [Fact]
        public void RequiredInstructionBlocksSending()
        {
            using (var phone = Phone.StartActivated(server))
            {
                Phone.StartOrder(phone, "Delivery Order");
                phone.Send("type \"tap to key item\" 2001");
                phone.Send("enter");
                phone.WaitFor("Items: 1");
                // Sending with required instructions left unanswered keeps the phone on SelectView
                // and marks the order MISSING REQUIREMENTS.
                phone.Send("tap SEND");
                phone.WaitFor("page: SelectView");
                phone.Send("tap DELIVERY ORDER");
                phone.Send("tap SEND SELECTED");
                Assert.Contains("MISSING REQUIREMENTS", phone.WaitFor("page: SelectView"));
            }
        }

        [Fact]
        public void Survey()
        {
            using (var phone = Phone.StartActivated(server))
            {
                // StartHeader returns the screen text of InstructionView, where a survey opens at
                // once with SURVEY and DONE labels.
                var screen = Phone.StartHeader(phone, "Survey", "InstructionView");
                Assert.Contains("label: SURVEY", screen);
                Assert.Contains("label: DONE", screen);
                phone.Send("tap Shelves clean");
                phone.WaitFor("Shelves clean | Yes");
                // Once its checkbox is ticked the survey is READY TO SEND and goes through to
                // SENT.
                phone.Send("tap SEND");
                phone.WaitFor("READY TO SEND");
                phone.Send("tap SEND SELECTED");
                phone.WaitFor("| SENT");
            }
        }

        /// <summary>An unticked checkbox ("0") is unanswered for the header and for its row alike.</summary>
        [Fact]
        public void UntickedCheckboxLeavesHeaderIncomplete()
        {
            var dock = new Instruction() { Key = "dock", Type = "checkbox", Required = true, Value = "0" };
            var order = new Order() { Instructions = { dock } };
            Assert.True(order.Incomplete);
            Assert.True(new InstructionViewCellModel(dock).AlertVisible);
            // The existing Order was built holding this same Instruction object, so changing Value
            // is seen by it, while a fresh cell model reads the new value too.
            dock.Value = "1";
            Assert.False(order.Incomplete);
            Assert.False(new InstructionViewCellModel(dock).AlertVisible);
        }
    }
}
