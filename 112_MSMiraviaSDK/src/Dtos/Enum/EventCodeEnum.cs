/*
 * Delivery event outcomes, which Json.NET writes as member names such as "DELIVERY" rather than
 * numbers; Description holds Chinese labels.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.ComponentModel;

namespace MS.Miravia.SDK.Dtos.Enum
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum EventCodeEnum
    {
        /// <summary>
        /// 妥投
        /// </summary>
        [Description("妥投")]
        DELIVERY = 0,

        /// <summary>
        /// 妥投失败
        /// </summary>
        [Description("妥投失败")]
        DELIVERY_FAIL = 1
    }
}
