using Xamarin.Forms;
using Shared.Setup;
using Shared.ServiceInterfaces;

namespace Shared.Audio
{
    /// <summary>
    /// Plays the sounds the configuration supplies as assets, through the platform's IAudio.
    /// </summary>
    public class AudioPlayer
    {
        private Settings settings;

        public AudioPlayer(Settings settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// Played when a line already on the order is scanned again; silent when the configuration
        /// has no "rescan" asset or it was not downloaded.
        /// </summary>
        public void RescanSound()
        {
            play("rescan");
        }

        private void play(string asset)
        {
            var configuration = settings?.Configuration;

            if (configuration == null || !configuration.HasAsset(asset))
            {
                return;
            }

            var file = configuration.GetAssetPath(asset);

            if (!DependencyService.Get<IFileSystem>().FileExists(file))
            {
                return;
            }

            DependencyService.Get<IAudio>()?.Play(file);
        }
    }
}
