using System;

namespace Shared.Setup.Config
{
    /// <summary>
    /// The user's offline state: whether offline mode is switched on and when offline data was
    /// last taken.
    /// </summary>
    public class OfflineConfiguration
    {
        public bool InOfflineMode { get; set; }

        public DateTime? PreviousDataDateTime { get; set; }
    }
}
