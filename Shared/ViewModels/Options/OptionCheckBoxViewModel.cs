/*
 * Holds a two-state answer for one option. The answer starts from the stored value, and
 * ToggleCommand flips it. Okay passes "1" or "0" to the base class's complete, which writes it
 * into the option, saves the item and closes the page unless it is kept alive.
 */
using Xamarin.Forms;
using Shared.Commands;
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Auxiliary;

namespace Shared.ViewModels.Options
{
    /// <summary>
    /// A yes/no answer: the circle toggles it, Okay stores "1" or "0".
    /// </summary>
    public class OptionCheckBoxViewModel : OptionViewModel
    {
        private bool isChecked;

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                // IsUnchecked is computed from the same field, so both names are raised or a
                // binding to IsUnchecked would keep its old value.
                isChecked = value;
                NotifyPropertyChanged(nameof(IsChecked));
                NotifyPropertyChanged(nameof(IsUnchecked));
            }
        }

        public bool IsUnchecked => !isChecked;

        public TapCommand ToggleCommand { get; set; }

        public OptionCheckBoxViewModel(INavigation navigation, Item item, Option option, bool keepAliveOnDone) : base(navigation, item, option, keepAliveOnDone)
        {
            // Any stored value other than exactly "1", including null or "true", starts unchecked.
            isChecked = option.Value == "1";
            ToggleCommand = new TapCommand(() => IsChecked = !IsChecked);
        }

        protected override void okayMethod()
        {
            complete(isChecked ? "1" : "0");
        }
    }
}
