using System;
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
            AppContext.asyncOperation.SynchronizationContext.Send(o => items.Add(item), null);
        }

        public static T FirstOrDefaultForThread<T>(this ObservableCollection<T> items, Func<T, bool> predicate)
        {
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
                var index = compare == null ? items.IndexOf(item) : items.ToList().FindIndex(x => compare(x, item));
                if (index < 0)
                    items.Add(item);
                else
                    items[index] = item;
            }, null);
        }
    }
}
