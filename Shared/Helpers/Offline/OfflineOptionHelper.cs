using System.Collections.Generic;
using Shared.Controls.Panels;
using Shared.Setup;

namespace Shared.Helpers.Offline
{
    /// <summary>
    /// The side-menu entries for working offline that the configuration allows, matched by
    /// BaseViewModel.SlideoutAction.
    /// </summary>
    public class OfflineOptionHelper
    {
        private Settings settings;

        public OfflineOptionHelper(Settings settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// Empty when offline work is not configured; otherwise the entries followed by a blank
        /// separator.
        /// </summary>
        public List<HamburgerMenuItem> GetHamburgerMenuItems()
        {
            var reader = new SettingsReader(settings);
            var items = new List<HamburgerMenuItem>();

            if (reader.OfflineSetupScreen)
            {
                items.Add(new HamburgerMenuItem("OFFLINE", ""));
            }

            if (reader.OfflineDataRefresh)
            {
                items.Add(new HamburgerMenuItem("OFFLINE REFRESH", ""));
            }

            if (items.Count > 0)
            {
                items.Add(new HamburgerMenuItem("", ""));
            }

            return items;
        }
    }
}
