/*
 * Groups value mapping results under one source and mapped property ID pair. Each
 * ValueMapResultInfo pairs a source value with its mapped value, its map type and its usage
 * counts.
 */
using GTA.Collect.Model.Enum;
using System;
using System.Collections.Generic;

namespace GTA.Collect.Model.Map.Response
{
    /// <summary>
    /// 值映射响应结果
    /// </summary>
    public class ValueMapResponse
    {
        /// <summary>
        /// The source property ID comes first and the mapped property ID second; swapping the
        /// arguments would silently swap the IDs. The result list starts empty.
        /// </summary>
        public ValueMapResponse(int sysPropertyId, int sysMapPropertyId)
        {
            SysMapPropertyId = sysMapPropertyId;
            SysPropertyId = sysPropertyId;
            ValueMapResults = new List<ValueMapResultInfo>();
        }

        public int SysPropertyId { get; set; }

        public int SysMapPropertyId { get; set; }

        public List<ValueMapResultInfo> ValueMapResults { get; set; }
    }

    /// <summary>
    /// 值映射结果
    /// </summary>
    public class ValueMapResultInfo
    {
        public string SourceValue { get; set; }

        public Int64? SourcePlatformId { get; set; }

        /// <summary>
        /// MapMapping fills this with MapType.None when a value has no mapping.
        /// </summary>
        public MapType MapType { get; set; }

        public string MapValue { get; set; }

        public Int64? MapPlatformId { get; set; }

        /// <summary>
        /// 使用的次数
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// 使用的次数
        /// </summary>
        public int UserCount { get; set; }
    }
}
