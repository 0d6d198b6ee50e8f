using System.Threading.Tasks;
using Xamarin.Forms;
using Shared.ServiceInterfaces;
using Shared.Setup;

namespace Shared.Helpers.Assets
{
    /// <summary>
    /// Fetches the files the configuration names (logo, sounds) into the files folder, where
    /// GetAssetPath finds them.
    /// </summary>
    public class AssetHelper
    {
        private Settings settings;

        public AssetHelper(Settings settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// Downloads run one at a time away from the UI thread. A file that fails is skipped, so the
        /// app falls back to its built-in image or stays silent for that asset.
        /// </summary>
        public async Task Download()
        {
            var configuration = settings.Configuration;

            if (configuration == null)
            {
                return;
            }

            var fileSystem = DependencyService.Get<IFileSystem>();
            var downloader = DependencyService.Get<IDownloader>();

            foreach (var asset in configuration.Assets)
            {
                if (string.IsNullOrEmpty(asset.Url) || string.IsNullOrEmpty(asset.FileName))
                {
                    continue;
                }

                var file = configuration.GetAssetPath(asset.Key);

                try
                {
                    if (fileSystem.FileExists(file))
                    {
                        fileSystem.Delete(file);
                    }

                    await Task.Run(() => downloader.Download(asset.Url, file));
                }
                catch
                {
                }
            }
        }
    }
}
