/*
 * Requests lookups of properties inside one category under a MapType, each property given by its
 * ProrpertId, its name and its PropertyType.
 */
using GTA.Collect.Model.Enum;
using System.Collections.Generic;

namespace GTA.Collect.Model.CategoryPropertyMap
{
    public class PropertySearchModel
    {
        public int CategoryId { get; set; }
        public MapType MapType { get; set; }
        /// <summary>
        /// No constructor creates this list, so it stays null until a caller assigns it.
        /// </summary>
        public List<PropertyInfo> PropertyInfos { get; set; }
    }

    /// <summary>
    /// 属性信息
    /// </summary>
    public class PropertyInfo
    {
        /// <summary>
        /// 属性Id
        /// </summary>
        public string ProrpertId { get; set; }

        /// <summary>
        /// 属性名称
        /// </summary>
        public string PropertyName { get; set; }
        /// <summary>
        /// 销售属性/自定义属性/基本属性
        /// </summary>
        public PropertyType PropertyType { get; set; }
    }
}
