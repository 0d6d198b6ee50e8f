/*
 * Keeps every order and AR header in one static list shared across the app. Populate loads headers
 * that are not deleted from their repositories when the list is empty, sorts them, purges sent
 * headers older than the configured retention with their items or payments, then loads children
 * for the rest. Orders that end up with no items are marked deleted and dropped. Clear empties the
 * list so the next Populate reloads from storage.
 */
using Shared.Data.Repositories;
using Shared.Ordering.Elements;
using Shared.Ordering.Headers.Base;
using Shared.Setup;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shared.Ordering.Containers
{
    public class HeaderContainer
    {
        /// <summary>
        /// Static and shared by all callers; the Add overloads append without checking for
        /// duplicates.
        /// </summary>
        public static List<Header> All { get; private set; } = new List<Header>();

        public static void Clear()
        {
            HeaderContainer.All.Clear();
        }

        public static void Populate(Settings settings)
        {

            // Reads from storage only when the list is empty, so calling Populate again re-sorts
            // and re-purges the list it already holds without adding a second copy.
            if (HeaderContainer.All.Count == 0)
            {
                HeaderContainer.Add(new Repository<Ordering.Headers.Order>().Get(x => !x.Deleted));
                HeaderContainer.Add(new Repository<Ordering.Headers.AR>().Get(x => !x.Deleted));
            }

            // Unsent headers come first, newest first; each sent header is moved back 100 years so
            // it sorts after every unsent one, and among themselves sent headers are also newest
            // first.
            HeaderContainer.All.Sort(delegate (Header h1, Header h2)
            {
                var d1 = h1.Created;
                var d2 = h2.Created;
                if (h1.Sent)
                {
                    d1 = d1.AddYears(-100);
                }
                if (h2.Sent)
                {
                    d2 = d2.AddYears(-100);
                }

                return d2.CompareTo(d1);
            });

            SettingsReader reader = new SettingsReader(settings);

            // Walks from the end so that removing a header does not shift the headers still to be
            // visited.
            for (int i = HeaderContainer.All.Count - 1; i >= 0; i--)
            {
                Header header = HeaderContainer.All[i];
                if (header.Sent)
                {
                    DateTime now = DateTime.Now;
                    TimeSpan difference = now.Subtract(header.SentOn);

                    // With DaysToKeepSentOrders at 30, a header sent 31 days ago is purged and one
                    // sent 29 days ago is kept. The child rows are deleted before the header row.
                    if (difference.TotalDays > reader.DaysToKeepSentOrders)
                    {
                        if (header.GetType() == typeof(Ordering.Headers.AR))
                        {
                            var paymentRepository = new Repository<Payment>();
                            paymentRepository.Delete(x => x.ParentID == header.ID);

                            var arRepository = new Repository<Ordering.Headers.AR>();
                            arRepository.Delete(header as Ordering.Headers.AR);
                        }
                        else
                        {
                            var itemRepository = new Repository<Ordering.Elements.Item>();
                            itemRepository.Delete(x => x.ParentID == header.ID);

                            var orderRepository = new Repository<Ordering.Headers.Order>();
                            orderRepository.Delete(header as Ordering.Headers.Order);
                        }

                        HeaderContainer.All.Remove(header);
                    }
                }
            }

            // Gathered here and removed after the loop, since a foreach over All cannot change the
            // list it walks.
            List<Header> headersWithoutItems = new List<Header>();

            foreach (Header header in HeaderContainer.All)
            {
                if (!header.Deleted)
                {
                    if (header.GetType() == typeof(Ordering.Headers.AR))
                    {
                        var ar = header as Ordering.Headers.AR;
                        Repository<Payment> repository = new Repository<Payment>();
                        var payments = repository.Get(x => x.ParentID == ar.ID);
                        // Payments are looked up by ParentID equal to the header's ID, the same
                        // link the purge uses.
                        ar.Initialize(payments);
                    }
                    else
                    {
                        Ordering.Headers.Order order = header as Ordering.Headers.Order;
                        Auxiliary.ParameterReader parameterReader = new Auxiliary.ParameterReader(order.Parameters);
                        // Survey headers load no items, so they are never counted as empty and are
                        // never dropped here.
                        if (parameterReader.TypeOfHeader != Ordering.Enums.TypeOfHeader.Survey)
                        {
                            Repository<Item> repository = new Repository<Item>();
                            var items = repository.Get(x => x.ParentID == order.ID);
                            if (items.Count > 0)
                            {
                                order.Initialize(items);
                            }
                            else
                            {
                                headersWithoutItems.Add(order);
                            }
                        }
                    }
                }
            }

            // Headers are not deleted from storage here: each is flagged Deleted and saved, which
            // keeps it out of the next load's !Deleted query, then taken out of the list.
            foreach (Header header in headersWithoutItems)
            {
                header.Deleted = true;
                header.Save(true);
                HeaderContainer.All.Remove(header);
            }
        }

        /// <summary>
        /// A null list is ignored; each order goes through Add(Header).
        /// </summary>
        public static void Add(List<Ordering.Headers.Order> orders)
        {
            if (orders == null)
            {
                return;
            }
            foreach (Ordering.Headers.Order order in orders)
            {
                HeaderContainer.Add(order);
            }
        }

        public static void Add(List<Ordering.Headers.AR> ars)
        {
            if (ars == null)
            {
                return;
            }
            foreach (Ordering.Headers.AR ar in ars)
            {
                HeaderContainer.Add(ar);
            }
        }

        public static void Add(List<Header> headers)
        {
            if (headers == null)
            {
                return;
            }
            foreach (Header header in headers)
            {
                HeaderContainer.Add(header);
            }
        }

        public static void Add(Header header)
        {
            HeaderContainer.All.Add(header);
        }

        public static void Remove(Header header)
        {
            HeaderContainer.All.Remove(header);
        }
    }
}
