/*
 * Carries a stored category mapping with its property mappings; the constructor starts the list
 * empty so callers can add to it directly.
 */
using System.Collections.Generic;

namespace GTA.Collect.Model.CategoryPropertyMap
{
    public class CategoryMapModel : CategoryMapResult
    {
        public CategoryMapModel()
        {
            PropertyMaps = new List<CategoryPropertyMapModel>();
        }

        public List<CategoryPropertyMapModel> PropertyMaps { get; set; }

    }
}
