using GTA.Collect.Model.Enum;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GTA.Collect.Model.Map.Request
{
    /// <summary>
    /// 属性值映射请求
    /// </summary>
    public class ValueMapRequest : CategoryMapInfo
    {
        /// <summary>
        /// 属性值集合
        /// </summary>
        public List<PropertyMapInfo> PropertyMapInfos { get; set; }

        /// <summary>
        /// 是否存在用户映射
        /// </summary>
        public bool HasUserMap
        {
            get
            {
                // PropertyMapInfos must be set before reading this, because Any on a null list
                // throws.
                return (PropertyMapInfos.Any(x => x.MapType == MapType.User));
            }
        }

        /// <summary>
        /// 是否存在总映射
        /// </summary>
        public bool HasCountMap
        {
            get
            {
                // The request's own MapType counts as well, so a Count mapping at category level
                // returns true without touching the list. HasUserMap looks only at the list.
                if (MapType == MapType.Count)
                {
                    return true;
                }
                return (PropertyMapInfos.Any(x => x.MapType == MapType.Count));
            }
        }
    }

    /// <summary>
    /// 映射属性请求信息
    /// </summary>
    public class PropertyMapInfo
    {
        /// <summary>
        /// 本地属性Id
        /// </summary>
        public int SysPropertyId { get; set; }

        /// <summary>
        /// 映射属性Id
        /// </summary>
        public int SysMapPropertyId { get; set; }

        /// <summary>
        /// 映射类型
        /// </summary>
        public Enum.MapType MapType { get; set; }

        /// <summary>
        /// 属性值映射集合
        /// </summary>
        public List<ValueMapInfo> ValueInfos { get; set; }
    }

    /// <summary>
    /// 属性值映射请求信息
    /// </summary>
    public class ValueMapInfo
    {
        /// <summary>
        /// 源属性值
        /// </summary>
        public string SourceValue { get; set; }

        /// <summary>
        /// 源属性值平台Id
        /// </summary>
        public Int64? SourcePlatformId { get; set; }
    }
}
