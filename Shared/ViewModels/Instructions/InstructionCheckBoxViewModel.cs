/*
 * Holds the checked state of a yes/no answer between taps. The constructor reads it from the
 * instruction, the toggle command flips it through the property so that both bound flags refresh,
 * and okayMethod passes the result to the base class's complete.
 */
using Xamarin.Forms;
using Shared.Commands;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers.Base;

namespace Shared.ViewModels.Instructions
{
    /// <summary>
    /// A yes/no instruction: the circle toggles it, Complete stores "1" or "0".
    /// </summary>
    public class InstructionCheckBoxViewModel : InstructionBaseViewModel
    {
        private bool isChecked;

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                NotifyPropertyChanged(nameof(IsChecked));
                // IsUnchecked has no setter, so its change is announced here; without this the
                // opposite mark would not update.
                NotifyPropertyChanged(nameof(IsUnchecked));
            }
        }

        public bool IsUnchecked => !isChecked;

        public TapCommand ToggleCommand { get; set; }

        public InstructionCheckBoxViewModel(INavigation navigation, Header header, Instruction instruction, bool keepAliveOnDone) : base(navigation, header, instruction, keepAliveOnDone)
        {
            // Any stored value other than exactly "1" starts unchecked, including null and "0".
            isChecked = instruction.Value == "1";
            ToggleCommand = new TapCommand(() => IsChecked = !IsChecked);
        }

        protected override void okayMethod()
        {
            complete(isChecked ? "1" : "0");
        }
    }
}
