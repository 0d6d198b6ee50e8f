/*
 * Adds bulk add, replace and filter to ObservableCollection, plus a boolean read of a server row.
 * Items are added one at a time, so observers get one change notice per item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Shared.Converters;

namespace Shared.Extensions
{
    /// <summary>
    /// List-style helpers for observable collections and server rows.
    /// </summary>
    public static class CollectionExtensions
    {
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                collection.Add(item);
            }
        }

        public static void ReplaceAll<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            // Observers see a reset first, then one add per item. Empty items leaves the
            // collection empty.
            collection.Clear();
            collection.AddRange(items);
        }

        /// <summary>
        /// Returns a new list, so the collection may change while the result is walked.
        /// </summary>
        public static List<T> FindAll<T>(this ObservableCollection<T> collection, Predicate<T> match)
        {
            List<T> found = new List<T>();
            foreach (T item in collection)
            {
                if (match(item))
                {
                    found.Add(item);
                }
            }
            return found;
        }

        public static bool GetAsBool(this Dictionary<string, object> row, string key)
        {
            return Change.ToBool(row, key);
        }
    }
}
