using System;
using System.Collections.Generic;

namespace GTA.Collect.Model.Map.Model
{
    /// <summary>
    /// 属性值映射信息
    /// </summary>
    public class MapValueInfo
    {
        /// <summary>
        /// 标识列
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 属性映射Id
        /// </summary>
        public int MapPropertyId { get; set; }

        /// <summary>
        /// 源属性Id
        /// </summary>
        public int SourcePropertyId { get; set; }

        /// <summary>
        ///属性值映射集合
        /// </summary>
        public List<MapValueResult> ValueResults { get; set; }
    }

    /// <summary>
    /// 映射结果
    /// </summary>
    public class MapValueResult
    {
        /// <summary>
        ///本地属性Id
        /// </summary>
        public int SysPropertyId { get; set; }

        /// <summary>
        /// 映射次数
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// 用户映射个数
        /// </summary>
        public int UserCount { get; set; }

        /// <summary>
        ///映射方式
        /// </summary>
        public Enum.MapType MapType { get; set; }

        /// <summary>
        /// 源属性值
        /// </summary>
        public string SourceValue { get; set; }

        /// <summary>
        /// 映射的属性值
        /// </summary>
        public string MapValue { get; set; }

        /// <summary>
        ///属性值的平台Id
        /// </summary>
        public Int64? MapPlatformId { get; set; }

        /// <summary>
        /// 源属性值的平台Id
        /// </summary>
        public string SourcePlatformId { get; set; }

        /// <summary>
        /// 是否多选
        /// </summary>
        public bool IsMutil { get; set; }
    }
}
