using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Shared.Setup;
using Shared.ViewPopups.Offline;
using Shared.WebApi;

namespace Shared.Helpers.Offline
{
    /// <summary>
    /// The server's offline data for this user: whether it is prepared, whether it is newer than
    /// what the device holds, asking for it, and downloading it.
    /// </summary>
    public class OfflineHelper
    {
        private Settings settings;

        public OfflineHelper(INavigation navigation, Settings settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// The server holds prepared data for this user.
        /// </summary>
        public async Task<bool> IsDataAvailable()
        {
            var status = await new WebApiOffline().Status(settings.User);

            return status.Status == 1 && status.Available;
        }

        /// <summary>
        /// The server's data was made after the data last downloaded, or none was downloaded yet.
        /// </summary>
        public async Task<bool> IsDataNew()
        {
            var status = await new WebApiOffline().Status(settings.User);

            if (status.Status != 1 || !status.Available || status.DataDateTime == null)
            {
                return false;
            }

            var previous = settings.Offline.PreviousDataDateTime;

            return previous == null || status.DataDateTime > previous;
        }

        /// <summary>
        /// Asks the server to prepare data for the given user numbers and says whether it will.
        /// </summary>
        public async Task Request(List<string> userNumbers)
        {
            var response = await new WebApiOffline().Request(settings.User, userNumbers);

            if (response.Status == 1)
            {
                await Application.Current.MainPage.DisplayAlert("Offline Data Requested", "Your offline data is being prepared.  Refresh your offline data again in a few minutes.", "Okay");
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Offline Data Not Requested", string.IsNullOrEmpty(response.Message) ? "Sorry, but your offline data could not be requested right now.  Please try again later." : response.Message, "Okay");
            }
        }

        /// <summary>
        /// Downloads the data through the offline download popup, which may be cancelled; true when
        /// the download succeeded.
        /// </summary>
        public async Task<bool> Refresh()
        {
            return await OfflineDownloadPopup.Show(new OfflineDownloadPopup.OfflineDownloadParameters(settings.User, allowCancel: true, notifyWhenDone: true));
        }
    }
}
