/*
 * SettingsReader wraps one Settings object and gives the screens typed configuration values. The
 * constructor hands settings.Configuration to a legacy settings reader, and most properties simply
 * forward to it. HomeScreen, LabelSearch and KeepPinFieldEmpty instead look up their keys in
 * settings.Configuration on every get, and the key lookup ignores case. OfflineMode translates the
 * legacy offline enum into the service enum.
 */
using Xamarin.Forms;

namespace Shared.Setup
{
    /// <summary>
    /// The values the supplier's configuration sets (client name and logo, colours, texts, home
    /// screen, offline mode, ...), each with its default when the configuration has none. The
    /// values the legacy settings already read are taken from them.
    /// </summary>
    public class SettingsReader
    {
        private Settings settings;
        private Legacy.Data.Settings configured;

        public SettingsReader(Settings settings)
        {
            this.settings = settings;
            // The configuration is handed over once here. Every forwarding property below depends
            // on this legacy reader, so it has to be set before any of them is read.
            configured = new Legacy.Data.Settings() { Configuration = settings.Configuration };
        }

        /// <summary>
        /// This class keeps no copy of these values; each get asks the legacy reader again.
        /// </summary>
        public string ClientName => configured.ClientName;
        public string ClientLogo => configured.ClientLogo;
        public Color? BackcolorDark => configured.BackcolorDark;
        public Color? BackcolorLight => configured.BackcolorLight;
        public Color? InputSelectedBackground => configured.InputSelectedBackground;
        public Color? FontcolorDark => configured.FontcolorDark;
        public Color? FontcolorLight => configured.FontcolorLight;
        public Color? UOM1Color => configured.UOM1Color;
        public Color? UOM2Color => configured.UOM2Color;
        public Color? UOM3Color => configured.UOM3Color;
        public Color? ComponentBackcolor => configured.ComponentBackcolor;
        public Color? ComponentForecolor => configured.ComponentForecolor;
        public Color? PrebookBackcolor => configured.PrebookBackcolor;
        public Color? PrebookForecolor => configured.PrebookForecolor;
        public Color? HistoryBackcolor => configured.HistoryBackcolor;
        public Color? HistoryForecolor => configured.HistoryForecolor;
        public int DaysToKeepSentOrders => configured.DaysToKeepSentOrders;
        public string LabelLists => configured.LabelLists;
        public string ComponentText => configured.ComponentText;
        public string PrebookText => configured.PrebookText;
        public string HistoryText => configured.HistoryText;
        public bool HasGroupPrompt => configured.HasGroupPrompt;
        public bool SyncInBackground => configured.SyncInBackground;
        public bool OfflineSetupScreen => configured.OfflineSetupScreen;
        public bool OfflineDataRefresh => configured.OfflineDataRefresh;
        public bool OfflineAssets => configured.OfflineAssets;
        public bool OfflineAutoPull => configured.OfflineAutoPull;
        public bool OfflineAutoPrompt => configured.OfflineAutoPrompt;

        /// <summary>
        /// "dashboard" opens the dashboard; anything else, including none, the header list.
        /// </summary>
        public string HomeScreen
        {
            get
            {
                string key = "home screen";
                // The check changes nothing here, because GetString already returns "" for a
                // missing key. A value such as "Dashboard" comes back as "dashboard", which can
                // then be compared in lower case.
                if (settings.Configuration.HasParameter(key))
                    return settings.Configuration.GetString(key).ToLower();
                return "";
            }
        }

        public string LabelSearch
        {
            get
            {
                string key = "label search";
                // The presence check matters here: a parameter that exists with an empty value
                // returns "" rather than "SEARCH".
                if (settings.Configuration.HasParameter(key))
                    return settings.Configuration.GetString(key);
                return "SEARCH";
            }
        }

        /// <summary>
        /// The PIN prompt of a reactivation starts empty instead of showing the PIN.
        /// </summary>
        public bool KeepPinFieldEmpty
        {
            get
            {
                string key = "keep pin field empty";
                // GetBool parses the text through Change.ToBool, so only a parameter that is
                // present is parsed; an absent key gives false without parsing.
                if (settings.Configuration.HasParameter(key))
                    return settings.Configuration.GetBool(key);
                return false;
            }
        }

        /// <summary>
        /// "always", "never" or "toggle" (the default, also for unknown text).
        /// </summary>
        public AirServices.DTO.Enums.OfflineMode OfflineMode
        {
            get
            {
                // ALWAYS maps to True and NEVER to False. Any other legacy value falls through to
                // Toggle below.
                switch (configured.OfflineMode)
                {
                    case Legacy.Enums.OfflineMode.ALWAYS:
                        return AirServices.DTO.Enums.OfflineMode.True;
                    case Legacy.Enums.OfflineMode.NEVER:
                        return AirServices.DTO.Enums.OfflineMode.False;
                }
                return AirServices.DTO.Enums.OfflineMode.Toggle;
            }
        }
    }
}
