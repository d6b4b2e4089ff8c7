using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel;

namespace Ms.Lazada.Sdk.Model.Response
{
    /// <summary>
    /// 请求类型
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum RequestTypeEnum
    {
        /// <summary>
        /// 取消
        /// </summary>
        [Description("取消")]
        CANCEL,
        /// <summary>
        /// 退货
        /// </summary>
        [Description("退货")]
        RETURN,
        /// <summary>
        /// 仅限退款
        /// </summary>
        [Description("仅限退款")]
        ONLY_REFUND
    }

    /// <summary>
    /// 退货枚举
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ReverseStatusEnum
    {
        /// <summary>
        /// 请求启动
        /// </summary>
        [Description("请求启动")]
        REQUEST_INITIATE,
        /// <summary>
        /// 请求拒绝
        /// </summary>
        [Description("请求拒绝")]
        REQUEST_REJECT,
        /// <summary>
        /// 请求取消
        /// </summary>
        [Description("请求取消")]
        REQUEST_CANCEL,
        /// <summary>
        /// 取消成功
        /// </summary>
        [Description("取消成功")]
        CANCEL_SUCCESS,
        /// <summary>
        /// 买方退货项目
        /// </summary>
        [Description("买方退货项目")]
        BUYER_RETURN_ITEM
    }

    /// <summary>
    /// 运送类型
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ShippingTypeEnum
    {
        /// <summary>
        /// Has no Description, unlike the other members.
        /// </summary>
        DEFAULT,
        /// <summary>
        /// 揽货
        /// </summary>
        [Description("揽货")]
        PICK_UP,
        /// <summary>
        /// 置货
        /// </summary>
        [Description("置货")]
        DROP_OFF
    }
}
