/*
 * Each method wraps one collection operation in a Send to AppContext.asyncOperation's
 * SynchronizationContext. The operation runs on that context's thread, and the caller blocks until
 * it finishes. Results come back through locals captured by the lambda. A find followed by a
 * change inside one method happens in a single Send, so no other change sent to that context can
 * come between them; two separate calls give no such guarantee.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JSON.GTA
{
    /// <summary>
    /// Collection calls made from worker threads: they run on the main thread's context
    /// (AppContext.asyncOperation), so bound collections change where the UI reads them.
    /// </summary>
    public static class ThreadCollectionExt
    {
        public static void AddForThread<T>(this ObservableCollection<T> items, T item)
        {
            // The caller continues only after the item is in the collection and its change
            // notification has been raised.
            AppContext.asyncOperation.SynchronizationContext.Send(o => items.Add(item), null);
        }

        public static T FirstOrDefaultForThread<T>(this ObservableCollection<T> items, Func<T, bool> predicate)
        {
            // When nothing matches, default(T) is returned, which is null for reference types and
            // 0 for numbers.
            T result = default(T);
            AppContext.asyncOperation.SynchronizationContext.Send(o => result = items.FirstOrDefault(predicate), null);
            return result;
        }

        /// <summary>
        /// Replaces the item found equal (by compare, else Equals), or adds it at the end.
        /// </summary>
        public static void InsertOrReplaceForThread<T>(this ObservableCollection<T> items, T item, Func<T, T, bool> compare = null)
        {
            AppContext.asyncOperation.SynchronizationContext.Send(o =>
            {
                // ObservableCollection has no FindIndex, hence the ToList copy. Only the first
                // match is replaced. For example, with compare (x, y) => x.Id == y.Id and an item
                // whose Id is 5, sitting at index 2, the item at index 2 becomes the new item.
                var index = compare == null ? items.IndexOf(item) : items.ToList().FindIndex(x => compare(x, item));
                if (index < 0)
                    items.Add(item);
                else
                    items[index] = item;
            }, null);
        }

        public static void AddRangeForThread<T>(this ObservableCollection<T> items, IEnumerable<T> range)
        {
            // The range is enumerated on the context's thread inside Send, so a lazy query runs
            // there, and each Add raises its own change notification.
            AppContext.asyncOperation.SynchronizationContext.Send(o => { foreach (var item in range) items.Add(item); }, null);
        }

        public static void InsertForThread<T>(this ObservableCollection<T> items, int index, T item)
        {
            // The index must lie between 0 and Count inclusive, checked when the insert runs on
            // the context's thread.
            AppContext.asyncOperation.SynchronizationContext.Send(o => items.Insert(index, item), null);
        }

        public static void ClearForThread<T>(this ObservableCollection<T> items)
        {
            AppContext.asyncOperation.SynchronizationContext.Send(o => items.Clear(), null);
        }

        public static bool RemoveForThread<T>(this ObservableCollection<T> items, T item)
        {
            bool removed = false;
            // The result reports whether an Equals-equal item was found; only the first such item
            // is removed.
            AppContext.asyncOperation.SynchronizationContext.Send(o => removed = items.Remove(item), null);
            return removed;
        }

        /// <summary>
        /// Removes the first item that matches; false when none does.
        /// </summary>
        public static bool RemoveForThread<T>(this ObservableCollection<T> items, Func<T, bool> predicate)
        {
            bool removed = false;
            AppContext.asyncOperation.SynchronizationContext.Send(o =>
            {
                // The predicate runs on the context's thread, over a copy, until the first match.
                var index = items.ToList().FindIndex(x => predicate(x));
                // The assignment records whether a match was found and tests that result in the
                // same step.
                if (removed = index >= 0)
                    items.RemoveAt(index);
            }, null);
            return removed;
        }

        public static void RemoveAtForThread<T>(this ObservableCollection<T> items, int index)
        {
            AppContext.asyncOperation.SynchronizationContext.Send(o => items.RemoveAt(index), null);
        }

        /// <summary>
        /// Removes every item that matches and returns how many went.
        /// </summary>
        public static int RemoveAllForThread<T>(this ObservableCollection<T> items, Func<T, bool> predicate)
        {
            int count = 0;
            AppContext.asyncOperation.SynchronizationContext.Send(o =>
            {
                // The matches are snapshotted with ToList before removal, because removing while
                // enumerating a live Where over the collection would throw.
                foreach (var item in items.Where(predicate).ToList())
                {
                    items.Remove(item);
                    count++;
                }
            }, null);
            return count;
        }

        public static int IndexOfForThread<T>(this ObservableCollection<T> items, T item)
        {
            int index = -1;
            // The result stays -1 when the item is absent.
            AppContext.asyncOperation.SynchronizationContext.Send(o => index = items.IndexOf(item), null);
            return index;
        }

        public static int CountForThread<T>(this ObservableCollection<T> items, Func<T, bool> predicate)
        {
            int count = 0;
            // The predicate is evaluated on the context's thread for every item.
            AppContext.asyncOperation.SynchronizationContext.Send(o => count = items.Count(predicate), null);
            return count;
        }

        /// <summary>
        /// The matching items, copied on the main thread so the caller may enumerate them anywhere.
        /// </summary>
        public static List<T> WhereForThread<T>(this ObservableCollection<T> items, Func<T, bool> predicate)
        {
            List<T> result = null;
            // ToList makes a separate list, so later changes to the collection do not alter the
            // returned items.
            AppContext.asyncOperation.SynchronizationContext.Send(o => result = items.Where(predicate).ToList(), null);
            return result;
        }
    }
}
