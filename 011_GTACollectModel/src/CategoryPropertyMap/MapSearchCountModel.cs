/*
 * Adds a target category name and an optional id to the search fields.
 */
namespace GTA.Collect.Model.CategoryPropertyMap
{
    public class MapSearchCountModel : MapSearchModel
    {
        public string MapCategoryName { get; set; }
        public long? MapCategoryId { get; set; }
    }
}
