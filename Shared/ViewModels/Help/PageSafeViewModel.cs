using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Shared.Commands;
using Shared.ViewModels.Base;
using Shared.Views.Activation;

namespace Shared.ViewModels.Help
{
    /// <summary>
    /// Safe mode and "report a problem": shows what went wrong and sends a problem report with the
    /// device's settings and database attached. After a failed start there is no page to go back
    /// to, so BACK gives way to USER SETUP, from where the device can be reactivated.
    /// </summary>
    public class PageSafeViewModel : BaseViewModel
    {
        private bool startupFailure;
        private string startupError;

        public override string SecondaryHeaderDisplayString
        {
            get { return startupFailure ? "SAFE MODE" : "REPORT A PROBLEM"; }
        }

        public string Message
        {
            get
            {
                if (startupFailure)
                    return "Sorry!  A problem occurred while starting up:\r\n\r\n" + startupError + "\r\n\r\nPlease submit a report so support can look into it.";
                return "Having a problem?  Submit a report and your device's setup and data will be sent to support.";
            }
        }

        public bool ShowBackButton { get { return !startupFailure; } }

        public bool ShowActivateButton { get { return startupFailure; } }

        public TapCommand SubmitCommand { get; set; }
        public TapCommand ActivateCommand { get; set; }

        public PageSafeViewModel(INavigation navigation, bool startupFailure, string startupError) : base(navigation)
        {
            this.startupFailure = startupFailure;
            this.startupError = startupError;

            SubmitCommand = new TapCommand(submitMethod, 1000);
            ActivateCommand = new TapCommand(activateMethod, 1000);
        }

        public override bool BackCanExecute()
        {
            return !startupFailure;
        }

        private async void submitMethod()
        {
            await ShowWaitScreen("submitting report...");

            var properties = new Dictionary<string, string>();
            var attachments = new List<ErrorAttachmentLog>();
            try
            {
                var user = settings?.User;
                if (user != null)
                {
                    properties.Add("Supplier Code", user.SupplierCode ?? "");
                    properties.Add("Device Id", user.DeviceId ?? "");
                    properties.Add("Install Id", user.InstallId ?? "");
                    properties.Add("User Id", user.Properties.FirstOrDefault(x => x.Key.ToLower() == "userid")?.Value ?? "");
                }

                // Whatever of the settings file and the database exists is attached as it is.
                string path = fileSystem.Path;
                if (fileSystem.FileExists(path + "/settings.xml"))
                    attachments.Add(ErrorAttachmentLog.AttachmentWithText(fileSystem.ReadAllText(path + "/settings.xml"), "settings.xml"));
                if (fileSystem.FileExists(path + "/mobiair.db"))
                    attachments.Add(ErrorAttachmentLog.AttachmentWithBinary(File.ReadAllBytes(path + "/mobiair.db"), "mobiair.db", "application/octet-stream"));
            }
            catch
            {
                // A report is still sent with whatever could be gathered.
            }

            var report = startupFailure ? "Startup failure: " + startupError : "Problem reported by user";
            Crashes.TrackError(new Exception(report), properties, attachments.ToArray());

            await HideWaitScreen();
            await DisplayAlert("Report Submitted", "Thank you!  Your report has been sent to support.", "Okay");
        }

        private void activateMethod()
        {
            navigation.PushAsync(new ActivateSettingsView(), false);
        }
    }
}
