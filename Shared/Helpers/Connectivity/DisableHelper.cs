using Xamarin.Forms;
using Shared.Setup;
using Shared.Views.Status;

namespace Shared.Helpers.Connectivity
{
    /// <summary>
    /// Takes the app out of use when the server reports this device disabled.
    /// </summary>
    public class DisableHelper
    {
        /// <summary>
        /// The flag is saved, so the device stays disabled across restarts until the disabled
        /// screen hears from the server that it is enabled again.
        /// </summary>
        public void DisableDevice()
        {
            Settings.Instance.IsDisabled = true;
            Settings.Instance.Save();

            Application.Current.MainPage = new StatusDisabledView();
        }
    }
}
