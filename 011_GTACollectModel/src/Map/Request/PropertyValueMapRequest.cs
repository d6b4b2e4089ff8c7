using System;
using System.Collections.Generic;

namespace GTA.Collect.Model.Map.Request
{
    /// <summary>
    /// 属性值映射请求类
    /// </summary>
    public class PropertyValueMapRequest : CategoryMapInfo
    {
        /// <summary>
        /// Both lists start empty. ValueInfos on each PropertyRequestInfo has no initialiser, so
        /// each entry's value list is null until assigned.
        /// </summary>
        public PropertyValueMapRequest()
        {
            MapPropertyInfos = new List<PropertyRequestInfo>();
            SourcePropertyInfos = new List<PropertyRequestInfo>();
        }

        /// <summary>
        /// 映射属性集合
        /// </summary>
        public List<PropertyRequestInfo> MapPropertyInfos { get; set; }

        /// <summary>
        /// 源属性集合信息
        /// </summary>
        public List<PropertyRequestInfo> SourcePropertyInfos { get; set; }
    }

    /// <summary>
    /// 属性请求集合信息
    /// </summary>
    public class PropertyRequestInfo : CategoryPropertyMap.PropertyInfo
    {
        /// <summary>
        /// 属性值集合
        /// </summary>
        public List<ValueRequestInfo> ValueInfos { get; set; }
    }

    /// <summary>
    /// 属性请求值实体
    /// </summary>
    public class ValueRequestInfo
    {
        /// <summary>
        /// 值Id
        /// </summary>
        public Int64? Id { get; set; }

        /// <summary>
        /// 值名称
        /// </summary>
        public string Name { get; set; }
    }
}
