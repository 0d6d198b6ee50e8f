using System.Threading.Tasks;
using Xamarin.Forms;
using Shared.Background.Abstracts;
using Shared.Ordering.Headers;
using Shared.Setup;
using Shared.WebApi;
using Shared.WebApi.Objects;

namespace Shared.Ordering.Elements.Handlers.Lookup
{
    /// <summary>
    /// Asks the server (or the offline data) for the details matching an item's number, which is
    /// the code as keyed or scanned, and applies them to the item.
    /// </summary>
    public class ItemLookupTask : BackgroundTask
    {
        private Settings settings;
        private Order order;
        private Item item;

        public ItemLookupTask(Settings settings, Order order, Item item)
        {
            this.settings = settings;
            this.order = order;
            this.item = item;
        }

        public override object Target => item;

        /// <summary>
        /// Always done: an item left without details is queued again the next time its order
        /// opens. The item is changed on the UI thread, as its cell is bound to it, and the order
        /// tells its listeners.
        /// </summary>
        public override async Task<bool> Execute()
        {
            var filter = new Filter();
            filter.Items.Add(item.Number);

            var api = new WebApiItem(settings);
            var response = await api.Search(settings.User, order, filter, "");

            if (response?.ItemDetails != null && response.ItemDetails.Count > 0)
            {
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    item.Apply(response.ItemDetails);
                    item.Save();
                    order.NotifyItemModified(item);
                });
            }

            return true;
        }
    }
}
