/*
 * Extends the category search with source properties, each with an id, a name and candidate
 * values; no constructor creates these lists, so any of them may be null.
 */
using System.Collections.Generic;

namespace GTA.Collect.Model.CategoryPropertyMap
{
    public class CategorySourceSearchModel: MapSearchModel
    {
        public List<PropertMapModel> PropertMapModels { get; set; }

    }
    public class PropertMapModel
    {

        public string PropertyName { get; set; }
        public string PropertyId { get; set; }
        public List<ValueMapModel> ValueMapModels { get; set; }

    }
    public class ValueMapModel
    {

        public string Value { get; set; }
    }
}
