using GTA.Collect.Model.CategoryPropertyMap;
using System.Collections.Generic;

namespace GTA.Collect.Model.Map.Response
{
    /// <summary>
    /// 属性映射
    /// </summary>
    public class PropertyMapResponse
    {
        /// <summary>
        /// PropertyResults starts empty, so results can be appended directly.
        /// </summary>
        public PropertyMapResponse()
        {
            PropertyResults = new List<PropertyResult>();
        }

        /// <summary>
        /// 本地类目Id
        /// </summary>
        public int SysCategoryId { get; set; }

        /// <summary>
        /// 本系统类目映射Id
        /// </summary>
        public int SysMapCategoryId { get; set; }

        /// <summary>
        /// 属性结果集合
        /// </summary>
        public List<PropertyResult> PropertyResults { get; set; }
    }

    /// <summary>
    /// 属性映射结果
    /// </summary>
    public class PropertyResult : PropertyInfo
    {
        /// <summary>
        /// 本系统属性Id
        /// </summary>
        public int SysPropertyId { get; set; }

        /// <summary>
        /// 本系统映射属性Id
        /// </summary>
        public int SysMapPropertyId { get; set; }

        /// <summary>
        /// 映射属性名称
        /// </summary>
        public string MapPropertyName { get; set; }

        /// <summary>
        /// 映射平台类目属性Id
        /// </summary>
        public long? MapPlatformId { get; set; }

        /// <summary>
        /// Mapping type of this property. ToMapResult in MapMapping leaves it at the enum's default
        /// value.
        /// </summary>
        public Enum.MapType MapType { get; set; }
    }
}
