using Shared.Background.Abstracts;
using Shared.Background.Tasks;
using Shared.Ordering.Elements;
using Shared.Ordering.Favorites;
using Shared.Ordering.Headers;
using Shared.Setup;

namespace Shared.Background.Factories
{
    /// <summary>
    /// Makes the background task for a saved record. Records are synced only when the
    /// configuration turns on background sync.
    /// </summary>
    public static class BackgroundTaskFactory
    {
        private static Settings settings;

        public static void Initialize(Settings settings)
        {
            BackgroundTaskFactory.settings = settings;
        }

        /// <summary>
        /// Null before Initialize, when background sync is off, and for any other kind of object.
        /// </summary>
        public static BackgroundTask Create(object record)
        {
            if (settings == null || !new SettingsReader(settings).SyncInBackground)
            {
                return null;
            }

            if (record is Order || record is AR || record is Item || record is Payment || record is Favorite)
            {
                return new SyncTask(settings, record);
            }

            return null;
        }
    }
}
