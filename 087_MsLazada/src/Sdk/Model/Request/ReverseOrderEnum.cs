/*
 * Defines the reverse-order action, pickup type and return type enums. Each carries
 * StringEnumConverter, so Json.NET writes members by name, for example agreeReturn as
 * "agreeReturn" rather than 1. Renaming a member therefore changes its serialized text, while
 * reordering changes only the numeric values.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel;

namespace Ms.Lazada.Sdk.Model.Request
{
    /// <summary>
    /// 操作方式
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ActionEnum
    {
        instantRefund,
        agreeReturn,
        refuseReturn,
        agreeRefund,
        refuseRefund,
        confirmDelivery
    }

    /// <summary>
    /// 取件方式
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum PickUpTypeEnum
    {
        [Description("菜鸟揽收")]
        cainiao_pickup,
        [Description("集货")]
        pickup_collection,
        [Description("自送")]
        self_send,
        [Description("自寄")]
        self_post
    }

    /// <summary>
    /// 退款方式枚举
    /// RTM（退款退货）RTW（封闭式退货）
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ReturnTypeEnum
    {
        /// <summary>
        /// 退款退货
        /// </summary>
        RTM,
        /// <summary>
        /// 封闭式退货
        /// </summary>
        RTW
    }
}
