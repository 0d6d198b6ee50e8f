/*
 * Drives a single activation prompt page. The prompt's Type string chooses the keyboard, the entry
 * mask and password mode, and its Description is the displayed message. On its first appearance
 * the entry is prefilled from the matching stored user property. On Next, the entered value is
 * written into the Settings object the caller passed in and handed on through sendSubmission.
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
    public class ActivationTextViewModel : ActivationViewModel
    {
        private ActivatePrompt prompt;
        private string text;
        private string message;
        private bool isPassword;
        private Settings newSettings;

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
            }
        }

        /// <summary>
        /// The displayed message always comes from prompt.Description.
        /// </summary>
        public string Message
        {
            get { return prompt.Description; }
            set { message = value; }
        }

        public Keyboard KeyboardType
        {
            get
            {
                // The Type comparisons ignore case: "email" and "phone" pick special keyboards,
                // and any other type gets the default keyboard.
                if (prompt.Type.ToLower() == "email")
                    return Keyboard.Email;
                if (prompt.Type.ToLower() == "phone")
                    return Keyboard.Telephone;
                return Keyboard.Default;
            }
        }

        public String EntryMask
        {
            get
            {
                // Only the "phone" type gets a mask. Every other type returns an empty string.
                if (prompt.Type.ToLower() == "phone")
                    return "(XXX)XXX-XXXX";
                return "";
            }
        } 

        public bool IsPassword
        {
            get
            {
                // Only the type "pass" turns on password entry. The same value marks the stored
                // property as hidden in submit.
                if (prompt.Type.ToLower() == "pass")
                    return true;
                return false;
            }
        }

        public TapCommand BackCommand { get; set; }
        public TapCommand NextCommand { get; set; }

        public ActivationTextViewModel(Settings newSettings, ActivatePrompt prompt, INavigation navigation) : base(navigation)
        {
            this.newSettings = newSettings;
            this.prompt = prompt;

            BackCommand = new TapCommand(backMethod, backCanExecute, 1000);
            NextCommand = new TapCommand(nextMethod, nextCanExecute, 1000);
        }

        public override void ViewAppearing(bool firstApperance)
        {
            // The base call runs first. It refreshes the header only on later appearances.
            base.ViewAppearing(firstApperance);
            // Prefilled once; returning to the page keeps what was entered.
            if (settings != null && firstApperance)
            {
                var include = true;
                // A "UserPin" prompt is left empty when the settings say to keep the PIN field
                // empty.
                if (settings != null && prompt.Key == "UserPin")
                {
                    var settingsReader = new SettingsReader(settings);
                    if (settingsReader.KeepPinFieldEmpty)
                        include = false;
                }
                if (include)
                {
                    // This assigns the field, not the property, so the explicit notification below
                    // is what updates the binding. With no matching key, text becomes null.
                    text = settings.User.Properties.FirstOrDefault(x => x.Key == prompt.Key)?.Value;
                }
                NotifyPropertyChanged("Text");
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
            // Next is enabled only once something has been entered.
            return !String.IsNullOrEmpty(Text);
        }

        private async void submit()
        {
            var hide = IsPassword;
            var propertyKey = prompt.Key;
            var propertyValue = Text;
            // The property is keyed by prompt.Key and labelled with prompt.Description. For
            // password prompts, Hide is set to true on the object SetProperty returns.
            newSettings.User.SetProperty(prompt.Description, propertyKey, propertyValue).Hide = hide;

            await sendSubmission(newSettings);
        }
    }
}
