using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Shared.Setup;
using Shared.WebApi;

namespace Shared.Helpers.Devices
{
    /// <summary>
    /// Compares the app's version with the one the server publishes, and opens the published
    /// download address.
    /// </summary>
    public class DeviceVersion
    {
        public class PublishedVersion
        {
            public bool IsNewVersionAvailable { get; set; }

            public string FullVersion { get; set; }
        }

        private Settings settings;
        private string url;

        public DeviceVersion(Settings settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// A version either side cannot parse counts as no new version; no answer from the server
        /// throws.
        /// </summary>
        public async Task<PublishedVersion> Check()
        {
            var response = await new WebApiVersion().Published(settings.User);

            url = response.Url;

            var published = new PublishedVersion { FullVersion = response.Version };

            if (Version.TryParse(response.Version, out var publishedVersion) && Version.TryParse(settings.User.Version, out var currentVersion))
            {
                published.IsNewVersionAvailable = Full(publishedVersion) > Full(currentVersion);
            }

            return published;
        }

        /// <summary>
        /// Missing parts count as 0, so "1.0" and "1.0.0" are the same version.
        /// </summary>
        private static Version Full(Version v)
        {
            return new Version(v.Major, v.Minor, Math.Max(v.Build, 0), Math.Max(v.Revision, 0));
        }

        /// <summary>
        /// Opens the address from the last Check in the device's browser; does nothing before one.
        /// </summary>
        public void ShowUpdatePage()
        {
            if (!string.IsNullOrEmpty(url))
            {
                Device.OpenUri(new Uri(url));
            }
        }
    }
}
