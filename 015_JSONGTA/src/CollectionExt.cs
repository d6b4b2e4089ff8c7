using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA
{
    public static class CollectionExt
    {
        /// <summary>
        /// The item as a sequence of one.
        /// </summary>
        public static IEnumerable<T> ToSingleEnumerable<T>(this T item)
        {
            yield return item;
        }

        /// <summary>
        /// Stops at the first match. A null items or predicate throws ArgumentNullException.
        /// </summary>
        public static bool Contains<T>(this IEnumerable<T> items, Predicate<T> predicate)
        {
            if (items == null) { throw new ArgumentNullException("items"); }

            if (predicate == null) { throw new ArgumentNullException("predicate"); }


            foreach (var item in items)
            {
                if (predicate(item))
                {
                    return true;
                }
            }


            return false;
        }

        public static int IndexOf<T>(this IEnumerable<T> items, Predicate<T> predicate)
        {
            if (items == null) { throw new ArgumentNullException("items"); }

            if (predicate == null) { throw new ArgumentNullException("predicate"); }

            var i = 0;

            foreach (var item in items)
            {
                if (predicate(item))
                {
                    return i;
                }

                i++;
            }


            return -1;
        }

        /// <summary>
        /// Unlike the predicate overload, null items returns -1. Equality uses the element's
        /// Equals, so a null element reached before a match throws NullReferenceException.
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> items, T value)
        {
            if (items != null)
            {
                var i = 0;

                foreach (var item in items)
                {
                    if (item.Equals(value))
                    {
                        return i;
                    }

                    i++;
                }
            }

            return -1;
        }

        /// <summary>
        /// Null or empty input gives null, not an empty string. For example, {1, 2} with ',' gives
        /// "1,2".
        /// </summary>
        public static string ToString<T>(this IEnumerable<T> items, char separator)
        {
            if (items != null && items.Count() > 0)
            {
                return string.Join(separator.ToString(), items);
            }

            return null;
        }

    }
}
