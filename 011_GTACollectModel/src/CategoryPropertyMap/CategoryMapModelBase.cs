/*
 * Holds the fields every category mapping model shares: a source platform category mapped to a
 * target platform category, each given by name and an optional id.
 */
namespace GTA.Collect.Model.CategoryPropertyMap
{
    public class CategoryMapModelBase
    {
        public PlatFormType SourcePlatformType { get; set; }
        public string SourceCategoryName { get; set; }
        public long? SourceCategoryId { get; set; }
        public PlatFormType MapPlatformType { get; set; }
        public string MapCategoryName { get; set; }
        public long? MapCategoryId { get; set; }
    }
}
