using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MS.Jumia.Sdk.Request
{
    /// <summary>
    /// Body of SetStatusToReadyToShip; each property becomes one query parameter.
    /// </summary>
    public class ReadyToShipRequest
    {
        /// <summary>
        /// 订单项Ids
        /// In case of Group you need to call the API for each of the Order Item ID one by one
        /// </summary>
        public int[] OrderItemIds { get; set; }

        /// <summary>
        /// 发货方式
        /// dropship / pickup
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public DeliveryType DeliveryType { get; set; }

        /// <summary>
        /// 运输商名字
        /// </summary>
        public string ShippingProvider { get; set; }

        /// <summary>
        /// 运单号
        /// </summary>
        public string TrackingNumber { get; set; }

        /// <summary>
        /// Object, so any value is sent as JSON when not null.
        /// </summary>
        public object SerialNumber { get; set; }
    }
}
