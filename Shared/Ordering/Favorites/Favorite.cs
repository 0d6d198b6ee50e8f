using Shared.Data;

namespace Shared.Ordering.Favorites
{
    /// <summary>
    /// A customer's own marking of an item as favourite or not, kept on the device and synced.
    /// </summary>
    public class Favorite : Record
    {
        public string Customer { get; set; }

        public string Item { get; set; }

        public bool IsFavorite { get; set; }
    }
}
