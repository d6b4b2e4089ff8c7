/*
 * Holds the fields every property mapping model shares: a property type, and a source property
 * with a string id mapped to a target property with an optional long id.
 */
using GTA.Collect.Model.Enum;
namespace GTA.Collect.Model.CategoryPropertyMap
{
    /// <summary>
    /// 属性映射关系Model
    /// </summary>
    public class CategoryPropertyMapModelBase
    {
        /// <summary>
        /// 属性类型
        /// </summary>
        public PropertyType PropertyType { get; set; }

        public string SourcePropertyId { get; set; }

        public string SourcePropertyName { get; set; }

        public long? MapPropertyId { get; set; }

        public string MapPropertyName { get; set; }
    }
}
