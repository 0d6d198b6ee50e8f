/*
 * Shows a header's instructions as cells and lets a tap change one according to its Type. A
 * checkbox toggles between "1" and "0", and a button records the current time and shows its
 * message; each is saved with the header at once. Any other type opens a view built by the
 * instruction factory, and the tapped cell is refreshed when that view reports done. Taps are
 * ignored while the header is locked. `SurveyViewModel` reuses the same list with done and send
 * buttons, and its back action does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Shared.Commands;
using Shared.Controls.Pages;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers;
using Shared.Ordering.Headers.Base;
using Shared.ViewCellModels.Instrucitons;
using Shared.Ordering.Factories;
using Shared.Views.Instructions.Interfaces;
using Xamarin.Forms;
using static Shared.Delegates.Delegates;

namespace Shared.ViewModels.Creation
{
    public class InstructionViewModel : Base.BaseViewModel
    {
        public OnDoneDelegate OnDone;
        protected Header header;

        public override string PrimaryHeaderDisplayString
        {
            get
            {
                // The header shows the first customer's display name when there is one, and the
                // base text otherwise.
                if (header.Customers.Count > 0)
                {
                    return header.Customers[0].DisplayName;
                }
                return base.PrimaryHeaderDisplayString;
            }
        }

        public override string SecondaryHeaderDisplayString
        {
            get
            {
                return "ORDER INSTRUCTIONS";
            }
        }

        public List<InstructionViewCellModel> Instructions { get; set; } = new List<InstructionViewCellModel>();

        public TapCommand InstructionTappedCommand { get; set; }

        public InstructionViewModel(INavigation navigation, Header header) : base(navigation)
        {
            this.header = header;

            foreach (var i in header.Instructions)
            {
                this.Instructions.Add(new InstructionViewCellModel(i));
            }

            InstructionTappedCommand = new TapCommand(instructionTappedMethod, 1000);
        }

        private void instructionTappedMethod(object obj)
        {
            if (obj == null) { return; }
            // A locked header cannot be edited, so the tap is dropped before any value changes.
            if (header.Locked) { return; }

            // Kept in a field so `Instruction_Done` can refresh this cell after the pushed view
            // finishes. Only the most recently tapped cell is remembered.
            this.viewCell = (obj as InstructionViewCellModel);
            var instruction = viewCell.Instruction;

            if (instruction.Type.ToLower() == "checkbox")
            {
                // Any value other than "1", including an empty one, becomes "1".
                if (instruction.Value == "1") { instruction.Value = "0"; }
                else { instruction.Value = "1"; }

                header.Save(true);
                viewCell.NotifyPropertyChanged();
                return;
            }            
            else if (instruction.Type.ToLower() == "button")
            {
                // `DateTime.Now.ToString()` uses the current culture's format, so the stored text
                // depends on device settings.
                instruction.Value = DateTime.Now.ToString();
                header.Save(true);
                viewCell.NotifyPropertyChanged();
                DisplayAlert("Alert", instruction.InstructionParameter.ButtonMessage, "Okay");
                return;
            }

            InstructionViewFactory factory = new InstructionViewFactory();
            var instructionView = factory.Create(header, instruction, false);
            // The factory can return null, and then the tap has no further effect.
            if (instructionView != null)
            {
                instructionView.OnDone = this.Instruction_Done;
                navigation.PushAsync(instructionView.Page, false);
            }
        }

        private InstructionViewCellModel viewCell;
        private void Instruction_Done(object obj = null)
        {
            if (viewCell != null)
            {
                viewCell.NotifyPropertyChanged();
            }
        }

        public virtual bool ShowBackButton
        {
            get
            {
                return true;
            }
        }

        public virtual bool ShowDoneButton
        {
            get
            {
                return false;
            }
        }

        public virtual bool ShowSendButton
        {
            get
            {
                return false;
            }
        }
        public override void BackMethod()
        {
            // The listener is told, with a null argument, before base navigation runs.
            OnDone?.Invoke(null);
            base.BackMethod();
        }
    }

    /// <summary>
    /// Survey form on the same instruction list. The back button is hidden and the back action is
    /// empty, so the screen is left through done or send.
    /// </summary>
    public class SurveyViewModel : InstructionViewModel
    {
        public override string SecondaryHeaderDisplayString
        {
            get
            {
                return "SURVEY";
            }
        }

        public override bool ShowBackButton
        {
            get
            {
                return false;
            }
        }

        public override bool ShowDoneButton
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The send button shows until the header is marked as sent.
        /// </summary>
        public override bool ShowSendButton
        {
            get
            {
                if (header.Sent)
                {
                    return false;
                }
                return true;
            }
        }

        public TapCommand DoneCommand { get; set; }
        public TapCommand SendCommand { get; set; }

        public SurveyViewModel(INavigation navigation, Header header) : base(navigation, header)
        {
            DoneCommand = new TapCommand(doneMethod, 1000);
            SendCommand = new TapCommand(sendMethod, 1000);
        }

        private void doneMethod()
        {            
            // Done goes straight to the root page, skipping any pages between.
            navigation.PopToRootAsync(false);
        }

        private async void sendMethod()
        {
            // The `as` cast gives null when the header is not an Order.
            Order order = header as Order;

            // The send view receives every unsent header from `HeaderContainer.All`, this order,
            // and the page that is currently on top of the stack.
            Views.Sending.SelectView sendOrderView = new Views.Sending.SelectView(Shared.Ordering.Containers.HeaderContainer.All.FindAll(x => x.Sent == false), order, navigation.NavigationStack.Last());
            await navigation.PushAsync(sendOrderView, false);
        }

        /// <summary>
        /// Left empty, so neither `OnDone` nor base back navigation runs on a back request.
        /// </summary>
        public override void BackMethod()
        {

        }
    }
}
