/*
 * Shapes a category mapping for saving: the shared source and target category fields plus property
 * mappings, whose list starts empty.
 */
using System.Collections.Generic;

namespace GTA.Collect.Model.CategoryPropertyMap
{
    public class CategoryMapSaveModel : CategoryMapModelBase
    {

        public CategoryMapSaveModel()
        {
            PropertyMaps = new List<CategoryPropertyMapSaveModel>();
        }
        public List<CategoryPropertyMapSaveModel> PropertyMaps { get; set; }

    }
}
