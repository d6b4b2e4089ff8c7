/*
 * Extension methods that turn request-side property and value info into response result objects.
 * Every overload returns null for a null input, so callers need no guard of their own.
 */
using GTA.Collect.Model.CategoryPropertyMap;
using GTA.Collect.Model.Map.Request;
using GTA.Collect.Model.Map.Response;
using System.Collections.Generic;
using System.Linq;

namespace GTA.Collect.Model.Mapping
{
    public static class MapMapping
    {
        /// <summary>
        /// 转换为映射结果
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public static PropertyResult ToMapResult(this PropertyInfo property)
        {
            if (property == null)
            {
                return null;
            }
            // Only the name, type and ID are copied. The system IDs, mapped name, MapPlatformId
            // and MapType keep their defaults for the caller to fill.
            return new PropertyResult
            {
                PropertyName = property.PropertyName,
                PropertyType = property.PropertyType,
                ProrpertId = property.ProrpertId
            };
        }

        /// <summary>
        /// 转换结果
        /// </summary>
        /// <param name="valueInfo"></param>
        /// <returns></returns>
        public static ValueMapResultInfo ToMapResult(this ValueMapInfo valueInfo)
        {
            if (valueInfo == null)
            {
                return null;
            }
            // Marks the value as unmapped: it has no mapped ID or value and MapType.None, and its
            // counts stay 0.
            return valueInfo.ToMapResult(null, null, Enum.MapType.None);
        }

        /// <summary>
        /// 转换结果
        /// </summary>
        /// <param name="valueInfo"></param>
        /// <param name="mapPlatformId"></param>
        /// <param name="mapValue"></param>
        /// <param name="mapType"></param>
        /// <returns></returns>
        public static ValueMapResultInfo ToMapResult(this ValueMapInfo valueInfo, long? mapPlatformId, string mapValue, Enum.MapType mapType)
        {
            if (valueInfo == null)
            {
                return null;
            }
            return new ValueMapResultInfo
            {
                SourcePlatformId = valueInfo.SourcePlatformId,
                SourceValue = valueInfo.SourceValue,
                MapType = mapType,
                MapPlatformId = mapPlatformId,
                MapValue = mapValue
            };
        }

        /// <summary>
        /// 转换结果
        /// </summary>
        /// <param name="valueInfos"></param>
        /// <returns></returns>
        public static List<ValueMapResultInfo> ToMapResult(this IEnumerable<ValueMapInfo> valueInfos)
        {
            if (valueInfos == null)
            {
                return null;
            }
            // Output keeps the input order, one entry per element; a null element becomes a null
            // entry because the single-value overload returns null.
            return valueInfos.Select(x => x.ToMapResult()).ToList();
        }
    }
}
