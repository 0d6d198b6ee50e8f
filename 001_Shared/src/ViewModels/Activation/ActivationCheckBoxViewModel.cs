using System;
using Xamarin.Forms;
using Shared.Setup;
using Shared.Legacy.Objects;
using Shared.Services.Backups;
using Shared.Services.Tablets;
using Shared.Services.Actions;
using System.Windows.Input;
using Newtonsoft.Json;

namespace Shared.ViewModels.Activation
{
    public class ActivationCheckBoxViewModel : ViewModelBase
    {
        #region commands
        public ICommand ToggleCommand { get; set; }
        public ICommand BackCommand { get; set; }
        public ICommand NextCommand { get; set; }
        #endregion

        #region events
        public event EventHandler ActionException;
        public event EventHandler ActionSuccess;
        #endregion

        #region processing variables
        public string action { set; get; }
        #endregion

        #region  control variables
        public bool IsChecked { set; get; }
        public bool IsUnchecked { set; get; }
        public string Message { set; get; }
        #endregion

        public ActivationCheckBoxViewModel(Settings activatingsettings, ActivatePrompt prompt, INavigation navigation)
        {
            this.ActivatingSettings = activatingsettings;

            this.ToggleCommand = new Command(() =>
            {
                // IsChecked and IsUnchecked must stay opposite: the view shows the empty or the
                // ticked circle by binding each to one flag, so only one circle shows at a time.
                this.IsChecked = !this.IsChecked;
                this.IsUnchecked = !this.IsUnchecked;
            });

            this.BackCommand = new Command(() =>
            {
                navigation.PopAsync();
            });

            // The tick state is copied into the response on every press, so unticking after an
            // earlier Next sets Acknowledged back to false.
            this.NextCommand = new Command(() =>
            {
                this.ActivatingSettings.ActivateRespond.Acknowledged = this.IsChecked;

                // Going on unticked reports an incomplete-input error through the app service.
                if (!this.ActivatingSettings.ActivateRespond.Acknowledged)
                {
                    App.AppService.ActionException("Incomplete input: Please check the confirm box to acknowledge the prompt!");
                }
            });

            // Starts unticked, so the empty circle shows first.
            this.IsChecked = false;
            this.IsUnchecked = true;
            this.Message = prompt.Message;
        }
    }
}
