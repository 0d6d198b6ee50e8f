using System.Threading.Tasks;
using Xamarin.Forms;
using Shared.General;
using Shared.Ordering.Headers;
using Shared.Setup;
using Shared.Views.Ordering.Details;

namespace Shared.Ordering.Elements.Handlers.Lookup
{
    /// <summary>
    /// Looks the item up while the user waits; an item whose single match asks for it opens its
    /// detail screen straight after.
    /// </summary>
    public class InstantLookupHandler : ILookupHandler
    {
        private INavigation navigation;
        private Order order;
        private Settings settings;

        public InstantLookupHandler(INavigation navigation, Order order, Settings settings)
        {
            this.navigation = navigation;
            this.order = order;
            this.settings = settings;
        }

        public async Task Lookup(Item item, double milliseconds)
        {
            item.InputMillis = (int)milliseconds;

            await LoadingPage.Show("retrieving item...");
            await new ItemLookupTask(settings, order, item).Execute();
            await LoadingPage.Hide();

            if (item.Details != null && item.ItemDetails.Count == 1 && item.Details.PopUpDetail)
            {
                await navigation.PushAsync(new DetailView(order, item, true), false);
            }
        }
    }
}
