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
    }
}
