using System;
using System.Threading.Tasks;
using Shared.Background.Abstracts;
using Shared.Data;
using Shared.Ordering.Elements;
using Shared.Ordering.Favorites;
using Shared.Ordering.Headers;
using Shared.Setup;
using Shared.WebApi;

namespace Shared.Background.Tasks
{
    /// <summary>
    /// Sends one saved record (an order, an item, an AR, a payment or a favourite) to the server
    /// and marks it synced. While the device is offline the task waits in the queue.
    /// </summary>
    public class SyncTask : BackgroundTask
    {
        private Settings settings;
        private object record;

        public SyncTask(Settings settings, object record)
        {
            this.settings = settings;
            this.record = record;
        }

        public override object Target => record;

        /// <summary>
        /// Synced is stamped only after the server accepts the record, and saved without marking
        /// the record modified, so RequiresSync turns false.
        /// </summary>
        public override async Task<bool> Execute()
        {
            if (settings.IsOffline)
            {
                return false;
            }

            // What the database holds now is sent; a record synced since it was queued is left alone.
            var db = Database.Instance.Connection(record.GetType());
            var stored = db.Find(((Record)record).ID, db.GetMapping(record.GetType())) as Record;
            if (stored == null || !stored.RequiresSync)
            {
                return true;
            }

            var api = new WebApiSend();
            var user = settings.User;
            var now = DateTime.Now;

            switch (stored)
            {
                case Order order:
                    if (!await api.Send(user, "order", order)) { return false; }
                    order.Synced = now;
                    order.Save(false);
                    break;
                case AR ar:
                    if (!await api.Send(user, "ar", ar)) { return false; }
                    ar.Synced = now;
                    ar.Save(false);
                    break;
                case Item item:
                    if (!await api.Send(user, "item", item)) { return false; }
                    item.Synced = now;
                    item.Save(false);
                    break;
                case Payment payment:
                    if (!await api.Send(user, "payment", payment)) { return false; }
                    payment.Synced = now;
                    payment.Save(false);
                    break;
                case Favorite favorite:
                    if (!await api.Send(user, "favorite", favorite)) { return false; }
                    favorite.Synced = now;
                    favorite.Save(false);
                    break;
            }

            return true;
        }
    }
}
