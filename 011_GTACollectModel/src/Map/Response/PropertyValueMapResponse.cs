/*
 * Extends a mapped property with its map type, a multi-select flag and its value mappings, so one
 * object describes a property and all its values.
 */
using GTA.Collect.Model.Map.Model;
using System.Collections.Generic;

namespace GTA.Collect.Model.Map.Response
{
    /// <summary>
    ///属性值映射
    /// </summary>
    public class PropertyValueMapResponse : MapPropertyInfo
    {
        public PropertyValueMapResponse()
        {
            // The value list starts empty, so callers can append results without a null check.
            ValueMapResult = new List<MapValueResult>();
        }

        /// <summary>
        /// 映射方式
        /// </summary>
        public Enum.MapType MapType { get; set; }

        /// <summary>
        /// 是否多选
        /// </summary>
        public bool IsMutil { get; set; }

        /// <summary>
        /// 映射值
        /// </summary>
        public List<MapValueResult> ValueMapResult { get; set; }
    }
}
