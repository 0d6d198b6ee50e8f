/*
 * Backs a single yes/no activation prompt, holding the answer as the string "1" or "0", flipping
 * it with ToggleCommand and exposing it to the view as the paired IsChecked and IsUnchecked flags.
 * On the first appearance the value is seeded from the current settings under the prompt's key.
 * Next writes it into the settings being built, under the prompt's description and key, and passes
 * them to the inherited submission step. Back only pops the page.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Controls.Pages;
using Shared.Legacy.Objects;
using Shared.Setup;
using Shared.Setup.Config;

namespace Shared.ViewModels.Activation
{
    public class ActivationCheckBoxViewModel : ActivationViewModel
    {
        private ActivatePrompt prompt;
        private string message;
        private Settings newSettings;

        public string Message
        {
            get { return prompt.Description; }
            set { message = value; }
        }

        public bool IsChecked
        {
            get
            {
                // Only the exact string "1" counts as checked, so null from a missing key or any
                // other stored text reads as unchecked.
                if (value == "1")
                    return true;
                return false;
            }
        }

        /// <summary>
        /// This is always the negation of IsChecked, and both change notifications are raised
        /// together wherever value changes.
        /// </summary>
        public bool IsUnchecked
        {
            get
            {
                if (value == "1")
                    return false;
                return true;
            }
        }

        public TapCommand BackCommand { get; set; }
        public TapCommand NextCommand { get; set; }
        public TapCommand ToggleCommand { get; set; }

        public event EventHandler ActionException;
        public event EventHandler ActionSuccess;

        public string action { set; get; }

        private string value = "0";

        public ActivationCheckBoxViewModel(Settings newSettings, ActivatePrompt prompt, INavigation navigation) : base(navigation)
        {
            this.newSettings = newSettings;
            this.prompt = prompt;

            BackCommand = new TapCommand(backMethod, backCanExecute, 1000);
            NextCommand = new TapCommand(nextMethod, nextCanExecute, 1000);
            ToggleCommand = new TapCommand(toggleMethod, 1000);
        }

        /// <summary>
        /// Anything other than "1", including null or unexpected stored text, becomes "1", so one
        /// tap leaves the value as "1" or "0".
        /// </summary>
        private void toggleMethod()
        {
            if (value == "1")
            {
                value = "0";
            }
            else
            {
                value = "1";
            }
            NotifyPropertyChanged("IsChecked");
            NotifyPropertyChanged("IsUnchecked");
        }

        public override void ViewAppearing(bool firstApperance)
        {
            base.ViewAppearing(firstApperance);
            if (settings != null && firstApperance)
            {
                // The first appearance loads the value from the current settings; returning to the
                // page keeps the toggles made. A missing key gives null, which shows as unchecked.
                value = settings.User.Properties.FirstOrDefault(x => x.Key == prompt.Key)?.Value;
                NotifyPropertyChanged("IsChecked");
                NotifyPropertyChanged("IsUnchecked");
            }
        }

        private void backMethod()
        {
            navigation.PopAsync(false);
        }

        private bool backCanExecute()
        {
            return true;
        }

        private void nextMethod()
        {
            submit();
        }

        private bool nextCanExecute()
        {
            return true;
        }

        private async void submit()
        {
            // The value goes into newSettings rather than the settings read on appearance. If the
            // key was missing and never toggled, value is still null here.
            newSettings.User.SetProperty(prompt.Description, prompt.Key, value);
            await sendSubmission(newSettings);
        }
    }
}
