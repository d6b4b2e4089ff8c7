/*
 * Extends a property mapping result, whose Id may be null, with the owning CategoryId and a value
 * mapping list that starts empty.
 */
using System.Collections.Generic;

namespace GTA.Collect.Model.CategoryPropertyMap
{
    public class CategoryPropertyMapModel : CategoryPropertyMapResult
    {

        public CategoryPropertyMapModel()
        {
            PropertyValueMaps = new List<PropertyValueMapModel>();
        }

        public int CategoryId { get; set; }

        public List<PropertyValueMapModel> PropertyValueMaps { get; set; }

    }
}
