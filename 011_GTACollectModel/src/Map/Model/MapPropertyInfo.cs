using GTA.Collect.Model.Enum;
using System;

namespace GTA.Collect.Model.Map.Model
{
    /// <summary>
    /// 映射属性信息
    /// </summary>
    public class MapPropertyInfo
    {
        /// <summary>
        /// Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 本地属性Id
        /// </summary>
        public int SysSourceId { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string SourceName { get; set; }

        /// <summary>
        /// 平台Id
        /// </summary>
        public string SourcePlatformId { get; set; }

        /// <summary>
        /// 类目属性Id
        /// </summary>
        public int SysMapId { get; set; }

        /// <summary>
        /// 映射属性名称
        /// </summary>
        public string MapName { get; set; }

        /// <summary>
        /// 映射属性平台Id
        /// </summary>
        public Int64? MapPlatformId { get; set; }

        /// <summary>
        /// 属性类型
        /// </summary>
        public PropertyType PropertyType { get; set; }

        /// <summary>
        /// 映射个数
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// 用户映射个数
        /// </summary>
        public int UserCount { get; set; }
    }
}
