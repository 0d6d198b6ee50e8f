using System;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers.Base;

namespace Shared.ViewModels.Instructions
{
    /// <summary>
    /// A button instruction: tapping the button records the time of the tap and shows the
    /// instruction's message.
    /// </summary>
    public class InstructionButtonViewModel : InstructionBaseViewModel
    {
        /// <summary>
        /// The recorded time once tapped.
        /// </summary>
        public string ButtonText => string.IsNullOrEmpty(instruction.Value) ? "TAP HERE" : instruction.Value;

        public TapCommand ButtonCommand => OkayCommand;

        public InstructionButtonViewModel(INavigation navigation, Header header, Instruction instruction, bool keepAliveOnDone) : base(navigation, header, instruction, keepAliveOnDone)
        {
        }

        protected override async void okayMethod()
        {
            var value = DateTime.Now.ToString();
            await DisplayAlert("Alert", instruction.InstructionParameter.ButtonMessage, "Okay");
            complete(value);
            NotifyPropertyChanged(nameof(ButtonText));
        }
    }
}
