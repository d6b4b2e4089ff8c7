using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A read-only list kept in ascending order (a product's group ids).
    /// </summary>
    public class SortReadOnlyCollection<T> : ReadOnlyCollection<T>
    {
        public SortReadOnlyCollection(IEnumerable<T> items)
            : base(items.OrderBy(i => i).ToList())
        {
        }
    }
}
