using System.Collections.Generic;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.Controls
{
    public static class ProductAttributeHelper
    {
        /// <summary>
        /// The (attribute id, value id) pairs from a category's own attribute down to the value, the path
        /// the platform takes to give the attributes the value brings in.
        /// </summary>
        public static List<KeyValuePair<long, long>> GetPathList(AliProductAttributeValue2 value)
        {
            var path = new List<KeyValuePair<long, long>>();
            for (var current = value; current != null; current = current.Attribute?.ParentValue)
            {
                path.Insert(0, new KeyValuePair<long, long>(current.Attribute?.Id ?? 0, current.Id));
            }
            return path;
        }
    }
}
