/*
 * Shapes a property mapping for saving: the shared source and target property fields plus value
 * mappings, whose list starts empty.
 */
using System.Collections.Generic;

namespace GTA.Collect.Model.CategoryPropertyMap
{
    public class CategoryPropertyMapSaveModel : CategoryPropertyMapModelBase
    {

        public CategoryPropertyMapSaveModel()
        {
            PropertyValueMaps = new List<PropertyValueMapSaveModel>();
        }

        public List<PropertyValueMapSaveModel> PropertyValueMaps { get; set; }

    }
}
