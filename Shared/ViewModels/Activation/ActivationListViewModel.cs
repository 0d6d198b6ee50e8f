/*
 * Shows a setup prompt's items as a tappable list and submits the tapped item's Abbrev as the
 * answer. Each appearance refills Options from prompt.PromptItems, but only while settings exist.
 * A tap writes the value into newSettings under the prompt's description and key, then hands
 * newSettings to sendSubmission. Back pops the page without animation.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Controls.Pages;
using Shared.Extensions;
using Shared.Legacy.Objects;
using Shared.Setup;
using Shared.Setup.Config;

namespace Shared.ViewModels.Activation
{
    /// <summary>
    /// List setup prompt. Tapping an option submits it at once; Next is never enabled.
    /// </summary>
    public class ActivationListViewModel : ActivationViewModel
    {
        private ActivatePrompt prompt;
        private string message;
        private Settings newSettings;

        public string Message
        {
            // Reads always return the prompt's description, whatever value was last set.
            get { return prompt.Description; }
            set { message = value; }
        }

        public ObservableCollection<ActivatePromptItem> Options { get; set; } = new ObservableCollection<ActivatePromptItem>();
        public TapCommand ItemTapped { get; set; }
        public TapCommand BackCommand { get; set; }
        public TapCommand NextCommand { get; set; }

        public ActivationListViewModel(Settings newSettings, ActivatePrompt prompt, INavigation navigation) : base(navigation)
        {
            this.newSettings = newSettings;
            this.prompt = prompt;

            ItemTapped = new TapCommand(itemTappedMethod, 1000);
            BackCommand = new TapCommand(backMethod, backCanExecute, 1000);
            NextCommand = new TapCommand(nextMethod, nextCanExecute, 1000);
        }

        public override void ViewAppearing(bool firstApperance)
        {
            base.ViewAppearing(firstApperance);
            // settings is the shared Settings.Instance from the base class; while it is null the
            // options are left as they were.
            if (settings != null)
            {
                // Cleared before refilling, so repeated appearances do not duplicate the options.
                this.Options.Clear();
                Options.AddRange(prompt.PromptItems);
                NotifyPropertyChanged("Options");
            }
        }

        private void itemTappedMethod(Object obj)
        {
            var item = obj as ActivatePromptItem;
            // Stores the tapped option's Abbrev as the property value.
            submit(item.Abbrev);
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
        }

        private bool nextCanExecute()
        {
            // Always false because selection happens by tapping an item.
            return false;
        }

        /// <summary>
        /// async void, so the tap handler returns before the submission finishes. The answer goes
        /// into newSettings, not into the shared settings instance.
        /// </summary>
        private async void submit(string value)
        {
            newSettings.User.SetProperty(prompt.Description, prompt.Key, value);
            await sendSubmission(newSettings);
        }
    }
}
