using System.Threading.Tasks;

namespace Shared.Ordering.Elements.Handlers.Lookup
{
    /// <summary>
    /// Fetches the details of an item newly keyed or scanned on an order.
    /// </summary>
    public interface ILookupHandler
    {
        /// <summary>
        /// milliseconds is how long the entry took to key or scan; it is kept with the item.
        /// </summary>
        Task Lookup(Item item, double milliseconds);
    }
}
