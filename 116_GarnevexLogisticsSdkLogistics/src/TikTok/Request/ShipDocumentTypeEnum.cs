using Newtonsoft.Json;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Garnevex.Logistics.Sdk.Logistics.TikTok.Request
{
    /// <summary>
    /// Serialized by member name (or EnumMember value where set) through StringEnumConverter, so renaming a member changes the JSON
    /// value; the numbers 1 to 3 are not written.
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public enum ShipDocumentTypeEnum
    {
        /// <summary>
        ///运输标签
        /// </summary>
        [Description("装运标签")]
        SHIPPING_LABEL = 1,

        /// <summary>
        ///拣货单
        /// </summary>
        [Description("包装清单")]
        PICK_LIST = 2,

        /// <summary>
        /// 运输标签和拣货单
        /// </summary>
        [Description("装运标签-包装清单")]
        [EnumMember(Value = "SL_PL")]
        SL_PLSL_PL = 3
    }
}
