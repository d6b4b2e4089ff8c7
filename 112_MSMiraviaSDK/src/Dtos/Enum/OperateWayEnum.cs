using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.ComponentModel;

namespace MS.Miravia.SDK.Dtos.Enum
{
    /// <summary>
    /// Serialized by name. When sent as a top-level parameter, ApiUtils uses ToString, which also
    /// gives the name.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum OperateWayEnum
    {
        /// <summary>
        /// 自寄
        /// </summary>
        [Description("自寄")]
        SELF_MAILING = 0,

        /// <summary>
        /// 上门揽收
        /// </summary>
        [Description("上门揽收")]
        EXPRESS_COLLECTION = 1,

        /// <summary>
        /// 揽收 (as the logistics SDK, part 116, names it)
        /// </summary>
        [Description("揽收")]
        PICKUP = 2,

        /// <summary>
        /// 已有快递 (as the logistics SDK, part 116, names it)
        /// </summary>
        [Description("已有快递")]
        HASHEXPRESS = 3
    }
}
