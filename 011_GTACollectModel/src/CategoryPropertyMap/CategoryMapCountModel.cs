/*
 * Extends the category mapping result with counted property mappings, a list that starts empty,
 * and a Count of its own.
 */
using System.Collections.Generic;

namespace GTA.Collect.Model.CategoryPropertyMap
{
    public class CategoryMapCountModel: CategoryMapResult
    {

        public CategoryMapCountModel()
        {
            PropertyMaps = new List<CategoryPropertyMapCountModel>();

        }
        public List<CategoryPropertyMapCountModel> PropertyMaps { get; set; }
        public int Count { get; set; }
    }
}
