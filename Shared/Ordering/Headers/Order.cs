using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Shared.Ordering.Containers;
using Shared.Ordering.Elements;
using Shared.Ordering.Headers.Architects;
using Shared.Ordering.Headers.Base;
using Shared.Serializers;
using Shared.Setup.Config;
using SQLite;

namespace Shared.Ordering.Headers
{
    /// <summary>
    /// An order (or survey) and its lines. The lines are kept in their own table, linked by
    /// ParentID, and given to the order by Initialize when it is loaded.
    /// </summary>
    public class Order : Header
    {
        private List<Item> items = new List<Item>();

        public Order()
        {
        }

        public Order(User user, HeaderArchitect architect) : base(user, architect)
        {
        }

        [Ignore, JsonIgnore]
        public Delegates.Delegates.OnItemDeletedDelegate OnItemDeleted { get; set; }

        [Ignore, JsonIgnore]
        public Delegates.Delegates.OnItemModifiedDelegate OnItemModified { get; set; }

        public void Initialize(List<Item> items)
        {
            this.items = items;
            foreach (Item item in items)
            {
                item.Order = this;
            }
        }

        /// <summary>
        /// The lines not deleted, newest first as added.
        /// </summary>
        public List<Item> All()
        {
            return items.FindAll(x => !x.Deleted);
        }

        public void Add(Item item)
        {
            item.Order = this;
            item.ParentID = ID;
            if (!items.Contains(item))
            {
                items.Insert(0, item);
            }
        }

        public Item Find(string number, bool includeDeleted)
        {
            return items.FirstOrDefault(x => x.Number == number && (includeDeleted || !x.Deleted));
        }

        public void NotifyItemModified(Item item)
        {
            OnItemModified?.Invoke(item);
        }

        /// <summary>
        /// A new, empty order of the same kind (customers, types, parameters, instructions
        /// unanswered), saved and listed.
        /// </summary>
        public Order NewInstance()
        {
            var order = JSON.Deserialize<Order>(JSON.Serialize(this));
            order.ID = 0;
            order.Key = Guid.NewGuid().ToString();
            order.HumanRedableId = order.Key.Substring(0, 8).ToUpper();
            order.Created = DateTime.Now;
            order.Sent = false;
            order.Deleted = false;
            order.Locked = false;
            order.Synced = default(DateTime);
            foreach (var instruction in order.Instructions)
            {
                instruction.Value = null;
            }
            order.Save(true);
            HeaderContainer.Add(order);
            return order;
        }
    }
}
