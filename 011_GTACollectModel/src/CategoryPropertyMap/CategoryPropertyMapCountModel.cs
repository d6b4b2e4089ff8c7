/*
 * Describes one property mapping with its stored Id, owning CategoryId and a Count, plus value
 * mappings that each carry their own Count; the list starts empty.
 */
using System.Collections.Generic;

namespace GTA.Collect.Model.CategoryPropertyMap
{
    public class CategoryPropertyMapCountModel : CategoryPropertyMapModelBase
    {
        public CategoryPropertyMapCountModel()
        {
            PropertyValueMaps = new List<PropertyValueMapCountModel>();
        }

        public int Id { get; set; }
        public int CategoryId { get; set; }

        public List<PropertyValueMapCountModel> PropertyValueMaps { get; set; }

        public int Count { get; set; }


    }
}
