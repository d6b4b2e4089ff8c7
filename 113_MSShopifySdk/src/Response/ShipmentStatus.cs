/*
 * FulfillmentStatus and ShipmentStatus list fulfillment and shipment states, and each member
 * carries a Description attribute with a label that can be read through reflection. Neither enum
 * sets explicit values, so members number from 0 in order; for example, Success is 2 and delivered
 * is 3.
 */
using System.ComponentModel;

namespace MS.Shopify.Sdk.Response
{
	/// <summary>
	/// 履行状态
	/// </summary>
	public enum FulfillmentStatus 
	{
        [Description("履行尚未完成")]
        Pending,
        [Description("服务已确认实现并正在处理中")]
        Open,
        [Description("实现成功")]
        Success,
        [Description("履行被取消")]
        Cancelled,
        [Description("履行请求出错")]
        Error,
        [Description("履行请求失败")]
        Failure,
    }

    /// <summary>
    /// 发货状态
    /// </summary>
    public enum ShipmentStatus
    {
        [Description("确认")]
        confirmed,
        [Description("在途中")]
        in_transit,
        [Description("出货")]
        out_for_delivery,
        [Description("交付")]
        delivered,
        [Description("失败")]
        failure,
    }
}
