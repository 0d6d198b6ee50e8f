/*
 * Backs the home screen. On each appearance it reloads HeaderContainer and rebuilds Headers from
 * every header not flagged Deleted, wiring each cell model's tap, swipe and option commands to
 * this view model. START runs HeaderCreator with a fresh HeaderArchitect. If creation reports a
 * problem, headerProblem pops to the root, checks the connection, may switch between online and
 * offline mode in the saved settings, and can start creation again. A tap sends an AR to ARCreator
 * and an order to SurveyCreator or OrderCreator, chosen by its parameters. Deletions in the option
 * popups trigger a rebuild.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Connectivity;
using Shared.Controls.Panels;
using Shared.Creators.Headers;
using Shared.Extensions;
using Shared.Helpers.Offline;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Containers;
using Shared.Ordering.Enums;
using Shared.Ordering.Creators;
using Shared.Ordering.Headers;
using Shared.Ordering.Headers.Architects;
using Shared.Ordering.Headers.Base;
using Shared.Setup;
using Shared.ViewCellModels.Headers;
using Shared.ViewModels.Base;
using Shared.ViewPopups.Headers;
using Shared.Views.Sending;

namespace Shared.ViewModels.Headers
{
    /// <summary>
    /// The home screen's list of orders and ARs. START runs header creation; a tap opens a header,
    /// a swipe, long press or the option bar opens its options popup.
    /// </summary>
    public class HeaderViewModel : BaseViewModel
    {
        public override string SecondaryHeaderDisplayString
        {
            get { return "ORDERS"; }
        }

        public override ObservableCollection<HamburgerMenuItem> HamburgerMenuItems
        {
            get
            {
                var items = new ObservableCollection<HamburgerMenuItem>();

                // The offline entries come first and the fixed entries follow. An entry with an
                // empty caption sits between PRINT SETUP and USER SETUP.
                items.AddRange(new OfflineOptionHelper(settings).GetHamburgerMenuItems());

                items.Add(new HamburgerMenuItem("VIEW HISTORY", ""));
                items.Add(new HamburgerMenuItem("PRINT SETUP", ""));
                items.Add(new HamburgerMenuItem("", ""));
                items.Add(new HamburgerMenuItem("USER SETUP", ""));
                items.Add(new HamburgerMenuItem("HELP", ""));
                items.Add(new HamburgerMenuItem("CHECK FOR UPDATE", ""));
                items.Add(new HamburgerMenuItem("REPORT A PROBLEM", ""));
                return items;
            }
        }

        public ObservableCollection<HeaderViewCellModel> Headers { get; set; } = new ObservableCollection<HeaderViewCellModel>();

        /// <summary>
        /// Both flags are computed from Headers, so refresh raises a notification for each after
        /// rebuilding.
        /// </summary>
        public bool HeadersExist
        {
            get { return Headers.Count > 0; }
        }

        public bool NoHeadersExist
        {
            get { return !HeadersExist; }
        }

        public string TapHereText
        {
            get { return App.Brand.HasTapToStartText ? App.Brand.TapHereToStartText : ""; }
        }

        /// <summary>
        /// The tile's text row; it takes no room when the brand shows no text.
        /// </summary>
        public GridLength TapHereTextSize
        {
            get { return new GridLength(App.Brand.HasTapToStartText ? 60 : 0); }
        }

        /// <summary>
        /// The brand's tap-to-start logo, else the same logo the splash shows.
        /// </summary>
        public ImageSource TapHereImage
        {
            get
            {
                // The logo is chosen in this order: the brand's tap-to-start logo; the client logo
                // file, when the brand uses the procedure logo and that file exists; the brand's
                // own logo; and last the embedded logo.png.
                var logo = App.Brand.GetTapToStartLogo();
                if (logo != null) { return logo; }

                if (App.Brand.UseProcedureLogo)
                {
                    var clientLogo = new SettingsReader(settings).ClientLogo;
                    if (fileSystem.FileExists(clientLogo))
                    {
                        return new FileImageSource { File = clientLogo };
                    }
                }

                logo = App.Brand.GetLogo();
                if (logo != null) { return logo; }

                return ImageSource.FromResource("Shared.Resources.Images.logo.png", typeof(App).Assembly);
            }
        }

        public TapCommand NewCommand { get; set; }
        public TapCommand SendCommand { get; set; }
        public TapCommand HeaderTappedCommand { get; set; }

        /// <summary>
        /// Cells receive this command through their model's SwipeRightCommand and OptionCommand, so
        /// it needs no public property.
        /// </summary>
        private TapCommand optionCommand;

        public HeaderViewModel(INavigation navigation) : base(navigation)
        {
            NewCommand = new TapCommand(newMethod, 1000);
            SendCommand = new TapCommand(sendMethod, 1000);
            HeaderTappedCommand = new TapCommand(headerTappedMethod, 1000);
            optionCommand = new TapCommand(optionMethod, 1000);
        }

        /// <summary>
        /// Headers change on every page this one leads to, so the list is rebuilt on each
        /// appearance.
        /// </summary>
        public override void ViewAppearing(bool firstApperance)
        {
            base.ViewAppearing(firstApperance);

            // The menu is built from the offline settings. Later appearances re-announce it, while
            // autoPull runs only on the first appearance.
            if (!firstApperance)
            {
                NotifyPropertyChanged(nameof(HamburgerMenuItems));
            }
            else
            {
                // autoPull is async void and not awaited. refresh below runs straight away on the
                // data already on the device, before any download finishes.
                autoPull();
            }

            refresh();
        }

        /// <summary>
        /// With "offline auto" configured, newer offline data is downloaded on arrival, after
        /// asking when "offline auto prompt" is set too.
        /// </summary>
        private async void autoPull()
        {
            var reader = new SettingsReader(settings);
            if (!reader.OfflineAutoPull || settings.IsOffline) { return; }

            var offline = new OfflineHelper(navigation, settings);
            if (!await offline.IsDataNew()) { return; }

            if (reader.OfflineAutoPrompt && !await DisplayAlert("New Offline Data", "Newer offline data is available.  Download it now?", "Yes", "No")) { return; }

            await offline.Refresh();
        }

        private void refresh()
        {
            // The shared container is reloaded first, so the list reflects changes saved by any
            // page this one led to.
            HeaderContainer.Populate(settings);

            Headers.Clear();

            // Headers flagged Deleted are filtered out here, even if Populate loads them again.
            foreach (var header in HeaderContainer.All.Where(x => !x.Deleted))
            {
                HeaderViewCellModel model;
                // Every header that is not an AR is wrapped as an order.
                if (header is AR)
                    model = new ARViewCellModel(header as AR);
                else
                    model = new OrderViewCellModel(header as Order);

                // The cell's own tap shares the list's command, so one tap opens the header once.
                model.ItemTappedCommand = HeaderTappedCommand;
                // A swipe right and the option bar both go through optionCommand and open the same
                // popup.
                model.SwipeRightCommand = optionCommand;
                model.OptionCommand = optionCommand;

                Headers.Add(model);
            }

            NotifyPropertyChanged(nameof(HeadersExist));
            NotifyPropertyChanged(nameof(NoHeadersExist));
        }

        private void newMethod()
        {
            create();
        }

        private void create()
        {
            // Each run starts from an empty HeaderArchitect, so no groups, customers or types
            // carry over from an earlier creation.
            var creator = new HeaderCreator(navigation, settings, new HeaderArchitect(), headerCreated);
            // The handler is set before Next, so even the first step can report a problem.
            creator.OnHeaderProblem = headerProblem;
            creator.Next();
        }

        /// <summary>
        /// Nothing is needed here, because the list is rebuilt by refresh when this screen appears
        /// again.
        /// </summary>
        private void headerCreated(Header header)
        {
        }

        /// <summary>
        /// Creation failed: back online when the offline data is at fault, offline when the server
        /// cannot be reached and offline data exists, otherwise try again.
        /// </summary>
        private async void headerProblem()
        {
            // The stack is emptied first, so the alerts show over the home screen whichever
            // creation page was open.
            await navigation.PopToRootAsync(false);

            var status = await new Connection(settings).Check();

            bool retry;
            // There are three cases. Offline mode blames the offline data and offers to go online.
            // Online without an ELRANEX connection, but with offline data downloaded before,
            // offers offline mode. Anything else offers a plain retry. The status is read only in
            // the online case.
            if (settings.IsOffline)
            {
                retry = await DisplayAlert("A Problem Has Occurred", "There seems to be a problem with your offline data.  Would you like to go back online and try again?", "Go back online", "Cancel");
                if (retry)
                {
                    settings.IsOffline = false;
                    // Clearing PreviousDataDateTime means a later failure while online no longer
                    // meets the second case's condition, until that date is set again.
                    settings.Offline.PreviousDataDateTime = null;
                    settings.Save();
                }
            }
            else if (!status.HasELRANEXConnection && settings.Offline.PreviousDataDateTime != null)
            {
                retry = await DisplayAlert("A Problem Has Occurred", "You are in online mode, but don't have a sufficient connection.  Would you like to proceed in offline mode?", "Go offline", "Cancel");
                if (retry)
                {
                    settings.IsOffline = true;
                    settings.Save();
                }
            }
            else
            {
                retry = await DisplayAlert("A Problem Has Occurred", "Sorry!  We were unable to retrieve your order information.  Please check your connection and try again.", "Retry", "Cancel");
            }

            NotifyHeaderChanges();

            // Cancel in any case leaves the settings as they were and ends here. A yes starts
            // creation again from a new architect, which can lead back to headerProblem.
            if (retry)
            {
                create();
            }
        }

        private async void sendMethod()
        {
            // The popup's send offers every unsent header and preselects its own. This one also
            // leaves out deleted headers and preselects nothing.
            var view = new SelectView(HeaderContainer.All.FindAll(x => !x.Sent && !x.Deleted), null);
            await navigation.PushAsync(view, false);
        }

        /// <summary>
        /// Opens the header on its own screen, as its creator does for a new one.
        /// </summary>
        private void headerTappedMethod(object obj)
        {
            var model = obj as HeaderViewCellModel;
            if (model == null) { return; }

            if (model.Header is AR)
            {
                new ARCreator(navigation, settings, model.Header as AR).Next();
                return;
            }

            var order = model.Header as Order;
            // For an order, the header's parameters decide whether it opens as a survey or as a
            // regular order.
            var reader = new ParameterReader(order.Parameters);
            if (reader.TypeOfHeader == TypeOfHeader.Survey)
                new SurveyCreator(navigation, settings, order).Next();
            else
                new OrderCreator(navigation, settings, order).Next();
        }

        private async void optionMethod(object obj)
        {
            var model = obj as HeaderViewCellModel;
            if (model == null) { return; }

            if (model.Header is AR)
            {
                // ARs and orders get separate popup types, but both report a deletion to
                // headerDeleted.
                var popup = new ARHeaderPopup(model.Header as AR);
                popup.OnHeaderDeleted = headerDeleted;
                await PopupNavigation.PushAsync(popup, false);
            }
            else
            {
                var popup = new OrderHeaderPopup(model.Header as Order);
                popup.OnHeaderDeleted = headerDeleted;
                await PopupNavigation.PushAsync(popup, false);
            }
        }

        private void headerDeleted(Header header)
        {
            // Rebuilding the list removes the deleted header from the screen. The filter in
            // refresh keeps it out even while it is still stored.
            refresh();
        }
    }
}
