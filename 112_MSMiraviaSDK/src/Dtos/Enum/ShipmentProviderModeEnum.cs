/*
 * Who ships a package: the seller or the platform. Values start at 1, so an unset field holds 0,
 * which matches neither member.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.ComponentModel;

namespace MS.Miravia.SDK.Dtos.Enum
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ShipmentProviderModeEnum
    {
        /// <summary>
        /// 商家自发货
        /// </summary>
        [Description("商家自发货")]
        DELIVERED_BY_SELLER = 1,

        /// <summary>
        /// 平台发货
        /// </summary>
        [Description("平台发货")]
        DELIVERED_BY_PLATFORM = 2
    }
}
