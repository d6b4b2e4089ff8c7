/*
 * Selects mappings between a source and a target platform, narrowed by source category name and an
 * optional source category id.
 */
namespace GTA.Collect.Model.CategoryPropertyMap
{
    public class MapSearchModel
    {
        public PlatFormType SourcePlatFormType { get; set; }
        public PlatFormType MapPlatFormType { get; set; }
        public string SourceCategoryName { get; set; }
        public long? SourceCategoryId { get; set; }
    }
}
