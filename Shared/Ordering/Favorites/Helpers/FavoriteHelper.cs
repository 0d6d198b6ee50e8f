using System.Linq;
using Shared.Data.Repositories;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Elements;

namespace Shared.Ordering.Favorites.Helpers
{
    /// <summary>
    /// Whether an item is a favourite of its order's customer: a favourite kept on the device for
    /// that customer and item wins over the flag in the item's details.
    /// </summary>
    public class FavoriteHelper
    {
        private Item item;

        public FavoriteHelper(Item item)
        {
            this.item = item;
        }

        /// <summary>
        /// False without details, and on an order whose parameters do not allow favourites.
        /// </summary>
        public bool IsFavorite
        {
            get
            {
                if (item.Details == null || !allowed)
                {
                    return false;
                }

                var favorite = find();

                return favorite != null ? favorite.IsFavorite : item.Details.Favorite;
            }
        }

        /// <summary>
        /// Keeps the choice on the device, creating the record for this customer and item the
        /// first time; saving queues it for sync.
        /// </summary>
        public void SetFavorite(bool value)
        {
            if (item.Details == null || !allowed)
            {
                return;
            }

            var favorite = find() ?? new Favorite { Customer = customerNumber, Item = item.Number };

            favorite.IsFavorite = value;
            favorite.Save(true);
        }

        private bool allowed => item.Order != null && new ParameterReader(item.Order.Parameters).AllowFavorites;

        private string customerNumber => item.Order.Customers.FirstOrDefault()?.Number;

        private Favorite find()
        {
            var customer = customerNumber;
            var number = item.Number;

            return new Repository<Favorite>().Get(x => x.Customer == customer && x.Item == number).FirstOrDefault();
        }
    }
}
