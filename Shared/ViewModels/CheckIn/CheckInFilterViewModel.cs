/*
 * Lists the items of a check-in filter as cells, filtered by search text. Tapping a cell sets the
 * filter's Value to that item's Abbrev and sends the filter to the web API. A populated response
 * opens another filter level, and any other response opens the order page for that item. Text of
 * ten or more characters and camera scans are both handled as scans that look up a matching cell
 * and then follow the same tap path. When the user returns to this screen, every cell recalculates
 * its statistics.
 */
using AirServices.DTO;
using AirServices.DTO.Responses;
using Rg.Plugins.Popup.Services;
using Shared.Commands;
using Shared.Controls.Pages;
using Shared.Ordering.Factories;
using Shared.Ordering.Filters;
using Shared.Ordering.Headers;
using Shared.Ordering.Headers.Base;
using Shared.ViewCellModels.CheckIn;
using Shared.ViewPopups.Scanners;
using Shared.Views.CheckIn;
using Shared.Views.Ordering.Factories;
using Shared.WebApi;
using Shared.WebApi.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Shared.ViewModels.CheckIn
{
    public class CheckInFilterViewModel : Base.BaseViewModel
    {
        private Order order;
        private CheckInFilter filter;

        /// <summary>
        /// `inputStartTime` is reset only when the text goes from empty to non-empty, so it marks
        /// when the current input began. The setter raises no change notice, so code that sets it
        /// must notify by hand.
        /// </summary>
        public String SearchText
        {
            get { return searchText; }
            set
            {
                if (searchText != value)
                {
                    if (String.IsNullOrEmpty(searchText))
                    {
                        inputStartTime = DateTime.Now;
                    }
                    searchText = value;
                }
            }
        }

        public TapCommand FilterTappedCommand { get; set; }
        public TapCommand CameraCommand { get; set; }
        public TapCommand SearchCommand { get; set; }
        public Command SearchTextChangedCommand { get; set; }

        public CheckInFilterViewModel(INavigation navigation, Order order, CheckInFilter filter) : base(navigation)
        {
            this.order = order;
            this.filter = filter;

            foreach (var i in filter.Items)
            {
                CheckInFilterViewCellModel cvm = new CheckInFilterViewCellModel(this.order, i);
                filters.Add(cvm);
                Filters.Add(cvm);
            }

            FilterTappedCommand = new TapCommand(filterTappedCommand, 1000);
            CameraCommand = new TapCommand(cameraCommand, 1000);
            SearchCommand = new TapCommand(searchCommand, 1000);
            SearchTextChangedCommand = new Command(searchTextChangedCommand);
        }

        /// <summary>
        /// `filters` holds every cell. `Filters` is what is shown, and it is replaced by either
        /// `filters` itself or a new filtered list.
        /// </summary>
        private List<CheckInFilterViewCellModel> filters = new List<CheckInFilterViewCellModel>();
        public System.Collections.Generic.List<CheckInFilterViewCellModel> Filters { get; set; } = new System.Collections.Generic.List<CheckInFilterViewCellModel>();

        private DateTime inputStartTime = DateTime.Now;
        private String searchText = "";

        public override void ViewAppearing(bool firstApperance)
        {
            // The first appearance is skipped; a later one, after a pushed page is popped,
            // refreshes each cell's statistics and the list binding.
            if (!firstApperance)
            {
                foreach (var f in filters)
                {
                    f.CalculateStatistics(true);
                }
                NotifyPropertyChanged("Filters");
            }

            base.ViewAppearing(firstApperance);
        }

        private async void filterTappedCommand(object obj)
        {
            if (obj == null) { return; }

            await ShowWaitScreen("loading item list...");

            CheckInFilterViewCellModel vcm = (obj as CheckInFilterViewCellModel);
            CheckInFilterItem item = vcm.Filter;

            // This changes the filter object that was passed to the constructor, so the object the
            // caller holds also sees the new Value.
            this.filter.Value = item.Abbrev;

            WebApiOrder webApiOrder = new WebApiOrder(settings);
            CheckInFilterResponse response = await webApiOrder.CheckInFilter(settings.User, this.order.Customers, this.order.Types, this.filter);

            if (response.Populated)
            {
                CheckInFilterView filterView = new CheckInFilterView(this.order, response.Filter);

                await HideWaitScreen();
                await this.navigation.PushAsync(filterView, false);
            }
            else
            {
                // Used when the response has no nested filter; the factory builds the order page
                // for the tapped item.
                ELRANEXContentPage orderPage = OrderViewFactory.Create(this.order, item);

                await this.navigation.PushAsync(orderPage, false);
            }
        }

        private void cameraCommand()
        {
            PopupNavigation.PushAsync(new CameraScanner(settings, this.order) { OnSimpleScanned = onScanned }, true);
        }

        /// <summary>
        /// The scanner popups are closed without waiting for them, and the scanned text is then
        /// handled as a scan.
        /// </summary>
        private async Task onScanned(string value)
        {
            PopupNavigation.PopAllAsync(false);
            handleAsScan(value);
        }

        private async void handleAsScan(string value)
        {
            string trimmed = "";

            // Values of ten or more characters lose their first two characters; for example,
            // "AB12345678" becomes "12345678". Shorter values are used as they are.
            if (value.Length >= 10) { trimmed = value.Substring(2); }
            else { trimmed = value; }

            // The search box is cleared and the change raised here, because the `SearchText`
            // setter raises nothing.
            SearchText = "";
            NotifyPropertyChanged("SearchText");

            // The description and the scanned text are both lower-cased, so case does not matter;
            // the first match wins.
            var filter = filters.FirstOrDefault(x => x.Description.ToLower().Contains(trimmed.ToLower()));

            if (filter != null)
            {
                filterTappedCommand(filter);
            }
            else
            {
                // Shown when no cell's description contains the trimmed text.
                await Application.Current.MainPage.DisplayAlert("Not Found", "No matching tote/package " + trimmed, "Okay");
            }
        }

        private void searchCommand(object obj)
        {
            // Ten or more characters are handled as a scan. Otherwise a single visible cell is
            // opened directly, and anything else does nothing.
            if (this.SearchText.Length >= 10) { handleAsScan(this.SearchText); }
            else if (this.Filters.Count == 1) { this.filterTappedCommand(this.Filters[0]); }

            return;
        }

        private void searchTextChangedCommand(object obj)
        {
            // Null text is ignored. Empty text shows the full list again, and other text gives a
            // case-insensitive substring match on Description.
            if (obj != null)
            {
                string text = obj as string;

                if (text == "")
                {
                    this.Filters = filters;
                }
                else
                {
                    this.Filters = filters.Where(x => x.Description.ToLower().Contains(text.ToLower())).ToList();
                }

                NotifyPropertyChanged("Filters");
            }

            return;
        }
    }
}
