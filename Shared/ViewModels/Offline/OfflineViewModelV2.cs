/*
 * Backs the offline setup screen, deriving its colors, labels and icon from settings.IsOffline and
 * the stored offline data date. Mode changes go through setOffline, which checks the configured
 * offline mode and, when needed, first runs the offline download popup before saving. After a
 * change, refresh re-announces the mode-dependent properties and the header, since none of them
 * has a setter of its own. Assets are fetched separately and downloaded through their own popup.
 */
using Xamarin.Forms;
using AirServices.DTO.Enums;
using Shared.Commands;
using Shared.Resources;
using Shared.Setup;
using Shared.ViewModels.Base;
using Shared.ViewPopups.Offline;
using Shared.WebApi;

namespace Shared.ViewModels.Offline
{
    /// <summary>
    /// The offline screen: go online, go offline (which needs downloaded data) and refresh the
    /// offline data. A configuration that fixes the mode keeps it.
    /// </summary>
    public class OfflineViewModelV2 : BaseViewModel
    {
        public TapCommand GoOnlineCommand { get; set; }
        public TapCommand GoOfflineCommand { get; set; }
        public TapCommand ModeCommand { get; set; }
        public TapCommand GetCommand { get; set; }
        public TapCommand AssetCommand { get; set; }

        public OfflineViewModelV2(INavigation navigation) : base(navigation)
        {
            GoOnlineCommand = new TapCommand(() => setOffline(false), 1000);
            GoOfflineCommand = new TapCommand(() => setOffline(true), 1000);
            // ModeCommand flips whichever mode is current and passes through the same checks as
            // the two fixed buttons.
            ModeCommand = new TapCommand(() => setOffline(!settings.IsOffline), 1000);
            GetCommand = new TapCommand(getMethod, 1000);
            AssetCommand = new TapCommand(assetMethod, 1000);
        }

        public override string SecondaryHeaderDisplayString => "OFFLINE SETUP";

        /// <summary>
        /// Colors are looked up in the resource container on each read, so bound properties take
        /// whatever is there when refresh fires.
        /// </summary>
        private static Color resource(string key) => ResourceContainer.Get<Color>(key);

        private Color activeBack => resource("colorBackgroundDark");
        private Color activeFont => resource("fontLight");
        private Color inactiveFont => resource("fontDark");

        /// <summary>
        /// The online and offline groups mirror each other: the active mode gets the dark fill and
        /// light font, and the other gets white with a dark font.
        /// </summary>
        public Color OnlineBorderColor => settings.IsOffline ? resource("colorBackgroundLight") : activeBack;
        public Color OnlineBackgroundColor => settings.IsOffline ? Color.White : activeBack;
        public Color OnlineButtonTextColor => settings.IsOffline ? inactiveFont : activeFont;
        public string OnlineButtonText => settings.IsOffline ? "GO ONLINE" : "ONLINE";

        public Color OfflineBorderColor => settings.IsOffline ? activeBack : resource("colorBackgroundLight");
        public Color OfflineBackgroundColor => settings.IsOffline ? activeBack : Color.White;
        public Color OfflineButtonTextColor => settings.IsOffline ? activeFont : inactiveFont;
        public string OfflineButtonText => settings.IsOffline ? "OFFLINE" : "GO OFFLINE";

        public Color RefreshBorderColor => resource("colorBackgroundLight");
        public Color RefreshBackgroundColor => activeBack;
        public string RefreshDataMessage => "REFRESH OFFLINE DATA";

        public string LastDownloadMessage
        {
            get
            {
                var previous = settings.Offline.PreviousDataDateTime;
                // The "h:mm tt" part gives a 12-hour time with the current culture's AM/PM
                // designator.
                return previous == null ? "NO OFFLINE DATA DOWNLOADED" : "LAST DOWNLOADED " + previous.Value.ToString("MM/dd/yyyy h:mm tt");
            }
        }

        public Color ForegroundColor => resource("colorBackgroundLight");
        public Color BackgroundColor => activeBack;
        public Color FontColor => activeFont;
        public string CurrentModeText => settings.IsOffline ? "OFFLINE" : "ONLINE";
        public string OppositeModeText => settings.IsOffline ? "ONLINE" : "OFFLINE";
        public ImageSource ModeIcon => ImageSource.FromResource(settings.IsOffline ? "Shared.Resources.Images.circle_offline.png" : "Shared.Resources.Images.circle_online.png");

        public bool AllowAssetDownload => new SettingsReader(settings).OfflineAssets;

        private async void setOffline(bool offline)
        {
            // Asking for the mode already in effect does nothing, so no alert, download or save
            // happens.
            if (settings.IsOffline == offline)
            {
                return;
            }

            var mode = new SettingsReader(settings).OfflineMode;
            // Only Toggle lets the user switch. True shows the always-offline message, and any
            // other value shows the always-online one; either way the mode is left as it is.
            if (mode != OfflineMode.Toggle)
            {
                await DisplayAlert("Offline Mode", mode == OfflineMode.True ? "This device always works offline." : "This device always works online.", "Okay");
                return;
            }

            // Going offline with no data ever downloaded needs a download first. Declining, or the
            // popup returning false, keeps the device online.
            if (offline && settings.Offline.PreviousDataDateTime == null)
            {
                var download = await DisplayAlert("No Offline Data", "Offline data must be downloaded before working offline.  Download it now?", "Yes", "No");
                if (!download || !await OfflineDownloadPopup.Show(new OfflineDownloadPopup.OfflineDownloadParameters(settings.User, allowCancel: true, notifyWhenDone: true)))
                {
                    return;
                }
            }

            // The mode is kept in two settings fields; both are set before the single Save.
            settings.IsOffline = offline;
            settings.Offline.InOfflineMode = offline;
            settings.Save();

            refresh();
        }

        private async void getMethod()
        {
            // Refreshing goes to the server, so it is refused while offline.
            if (settings.IsOffline)
            {
                await DisplayAlert("Offline", "Go online to refresh your offline data.", "Okay");
                return;
            }

            // The refresh is carried out by the slideout action named here, and refresh then picks
            // up the new download date.
            await SlideoutAction("offline refresh");
            refresh();
        }

        private async void assetMethod()
        {
            await ShowWaitScreen("retrieving offline assets...");
            var response = await new WebApiAsset().Sets(settings.User);
            await HideWaitScreen();

            // An empty list shows a message instead of opening the download popup.
            if (response.Sets.Count == 0)
            {
                await DisplayAlert("No Offline Assets", "Sorry, but there are currently no offline assets available.", "Okay");
                return;
            }

            // Passing true lets the user cancel the asset download between files.
            await OfflineAssetDownloadPopup.Show(response.Sets, true);
        }

        private void refresh()
        {
            // Every mode-dependent bound property must be listed here; one left out keeps its old
            // value after a mode change or refresh.
            foreach (var property in new[] { nameof(OnlineBorderColor), nameof(OnlineBackgroundColor), nameof(OnlineButtonTextColor), nameof(OnlineButtonText),
                nameof(OfflineBorderColor), nameof(OfflineBackgroundColor), nameof(OfflineButtonTextColor), nameof(OfflineButtonText),
                nameof(LastDownloadMessage), nameof(CurrentModeText), nameof(OppositeModeText), nameof(ModeIcon) })
            {
                NotifyPropertyChanged(property);
            }
            NotifyHeaderChanges();
        }
    }
}
