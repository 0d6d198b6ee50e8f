/*
 * Exposes whether an item has a thumbnail and its link, both read live from the item's details,
 * which may be absent.
 */
using Shared.Ordering.Elements;

namespace Shared.ViewCellModels.Items
{
    /// <summary>
    /// The thumbnail of an item tile.
    /// </summary>
    public class ItemImageModel
    {
        private Item item;

        public ItemImageModel(Item item)
        {
            this.item = item;
        }

        public bool HasThumbnail => item.Details != null && item.Details.ThumbnailExists;

        public string ThumbnailLink => item.Details?.ThumbnailLink;
    }
}
