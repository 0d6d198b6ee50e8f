using System.Threading.Tasks;
using Shared.Background.Tasks;
using Shared.Ordering.Headers;
using Shared.Setup;

namespace Shared.Ordering.Elements.Handlers.Lookup
{
    /// <summary>
    /// Leaves the lookup to the background queue, so scanning goes on without waiting; the
    /// item's cell fills in once its details arrive.
    /// </summary>
    public class QueuedLookupHandler : ILookupHandler
    {
        private Order order;
        private Settings settings;

        public QueuedLookupHandler(Order order, Settings settings)
        {
            this.order = order;
            this.settings = settings;
        }

        public Task Lookup(Item item, double milliseconds)
        {
            item.InputMillis = (int)milliseconds;

            BackgroundTaskHandler.Enqueue(new ItemLookupTask(settings, order, item));

            return Task.CompletedTask;
        }
    }
}
