/*
 * Carries a category mapping request together with the properties to map. The base request starts
 * with an empty PropertyInfos list, while the derived MapPropertyInfos list stays null until it is
 * assigned.
 */
using GTA.Collect.Model.CategoryPropertyMap;
using JSON.GTA.API.Contract;
using System.Collections.Generic;

namespace GTA.Collect.Model.Map.Request
{
    /// <summary>
    /// 属性映射请求
    /// </summary>
    public class PropertyMapRequest : CategoryMapInfo
    {
        public PropertyMapRequest()
        {
            // Starting empty lets callers add properties without checking for null.
            PropertyInfos = new List<PropertyInfo>();
        }

        /// <summary>
        /// 属性集合
        /// </summary>
        public List<PropertyInfo> PropertyInfos { get; set; }
    }

    /// <summary>
    /// 属性匹配获取请求实体
    /// </summary>
    public class PropertyMapSourceRequest : PropertyMapRequest
    {
        /// <summary>
        /// 映射属性集合
        /// </summary>
        public List<PropertyInfo> MapPropertyInfos { get; set; }
    }
}
