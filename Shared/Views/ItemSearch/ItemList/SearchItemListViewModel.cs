/*
 * View model for the text search page. searchMethod trims the typed text and shows a prompt when
 * it is empty. Otherwise it puts up a wait screen, calls WebApiItem.Search and replaces the list's
 * display settings and items with the answer.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Ordering.Headers;
using Shared.WebApi;
using Shared.WebApi.Objects;

namespace Shared.Views.ItemSearch.ItemList
{
    /// <summary>
    /// Finds items by the text typed (WebApiItem.Search); a search that finds nothing says so.
    /// </summary>
    public class SearchItemListViewModel : ItemListViewModel
    {
        private string searchText = "";

        public override bool SearchBarVisible => true;

        public override string SecondaryHeaderDisplayString => settingsReader.LabelSearch;

        public string SearchText
        {
            get { return searchText; }
            // Null becomes empty so searchMethod can trim without a null check.
            set { searchText = value ?? ""; }
        }

        public TapCommand SearchCommand { get; set; }

        public SearchItemListViewModel(INavigation navigation, Order order) : base(navigation, order, null, new List<ItemDetail>())
        {
            SearchCommand = new TapCommand(searchMethod, 1000);
        }

        private async void searchMethod()
        {
            var text = searchText.Trim();

            // Whitespace-only text counts as empty: no request is sent and the current list stays
            // as it was.
            if (text.Length == 0)
            {
                NoResultsText = "Enter something to search for.";
                return;
            }

            await ShowWaitScreen("searching...");

            commit();

            // The Filter is empty, naming no categories and no item numbers.
            var response = await new WebApiItem(settings).Search(settings.User, order, new Filter(), text);

            itemSetDisplay = response.ItemSetDisplay;
            populate(response.ItemDetails);

            // Clearing the text on a hit lets the list show instead of a message; e.g. text "bolt"
            // with no items gives: No items found for "bolt".
            NoResultsText = response.ItemDetails.Count == 0 ? "No items found for \"" + text + "\"." : "";

            await HideWaitScreen();
        }
    }
}
