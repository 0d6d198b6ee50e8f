/*
 * Runs one offline-data download for a popup: an optional freshness check, a status call, the
 * download itself, and then recording the data's date in the shared Settings. Progress jumps to
 * fixed points (0.1, 0.3, 1) rather than following bytes. Outcomes after the status call go
 * through finish, which shows an alert only when the parameters ask for one and then returns the
 * result.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Setup;
using Shared.ViewPopups.Offline;
using Shared.WebApi;

namespace Shared.ViewModels.Offline
{
    /// <summary>
    /// Downloads the user's offline data into the Offline folder, showing progress and status;
    /// the download may be cancelled between its steps when the parameters allow it.
    /// </summary>
    public class OfflineDownloadViewModel : INotifyPropertyChanged
    {
        private OfflineDownloadPopup.OfflineDownloadParameters parameters;
        private bool cancelled;
        private double progress;
        private string status = "";

        public event PropertyChangedEventHandler PropertyChanged;

        public double Progress
        {
            get { return progress; }
            set { progress = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Progress))); }
        }

        public string Status
        {
            get { return status; }
            set { status = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Status))); }
        }

        public bool AllowCancel => parameters.AllowCancel;

        public TapCommand CancelCommand { get; set; }

        public OfflineDownloadViewModel(OfflineDownloadPopup.OfflineDownloadParameters parameters)
        {
            this.parameters = parameters;
            // Cancel only sets a flag, and Download checks it once, after the status call. A
            // download already requested therefore runs to its end.
            CancelCommand = new TapCommand(() => { cancelled = true; Status = "cancelling..."; }, () => AllowCancel);
        }

        /// <summary>
        /// True when the data was downloaded, or when the data held is not older than the
        /// parameters' minimum age.
        /// </summary>
        public async Task<bool> Download()
        {
            var settings = Settings.Instance;
            var previous = settings.Offline.PreviousDataDateTime;

            // If either date is null, the check is skipped and a download is attempted. When the
            // data held is dated at or after the minimum, the method returns true with no request
            // and no alert.
            if (parameters.MinimumDataAge != null && previous != null && previous >= parameters.MinimumDataAge)
            {
                return true;
            }

            var api = new WebApiOffline();

            Progress = 0.1;
            Status = "checking offline data...";
            var state = await api.Status(parameters.User);

            if (state.Status != 1 || !state.Available)
            {
                return await finish(false, "No Offline Data", "Sorry, but there is currently no offline data available for your user.");
            }

            // Cancelling returns false without calling finish, so no alert is shown even when
            // NotifyWhenDone is set.
            if (cancelled)
            {
                return false;
            }

            Progress = 0.3;
            Status = parameters.UserCount > 1 ? "downloading offline data for " + parameters.UserCount + " users..." : "downloading offline data...";
            var response = await api.Download(parameters.User);

            if (response.Status != 1)
            {
                return await finish(false, "Download Failed", "Sorry, but your offline data could not be downloaded right now.  Please try again later.");
            }

            // The download's own date is preferred, with the status call's date used when it gives
            // none. This stored value is what the minimum-age check and the offline screen read
            // later.
            settings.Offline.PreviousDataDateTime = response.DataDateTime ?? state.DataDateTime;
            settings.Save();

            Progress = 1;
            Status = "done";

            return await finish(true, "Offline Data Downloaded", "Your offline data is now up to date.");
        }

        private async Task<bool> finish(bool successful, string title, string message)
        {
            if (parameters.NotifyWhenDone)
            {
                await Application.Current.MainPage.DisplayAlert(title, message, "Okay");
            }
            return successful;
        }
    }
}
