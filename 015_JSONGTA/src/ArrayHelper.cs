using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA
{
    public static class ArrayHelper
    {
        /// <summary>
        /// Always returns a new array, and a null or empty source yields a one-element array.
        /// </summary>
        public static T[] Add<T>(this T[] source, T item)
        {
            if (source == null || source.Length == 0)
            {
                return new T[] { item };
            }

            else
            {
                T[] extended = new T[source.Length + 1];

                source.CopyTo(extended, 0);

                extended[source.Length] = item;

                return extended;
            }
        }

        /// <summary>
        /// Removes only the first equal item. A null or empty source is returned as is.
        /// </summary>
        public static T[] Remove<T>(T[] source, T item)
        {
            if (source != null && source.Length > 0)
            {
                var items = new List<T>(source);
                items.Remove(item);
                return items.ToArray();
            }

            return source;
        }
    }
}
