/*
 * Builds a three-level request body: the outer object holds getShipmentProvidersReq, which holds
 * an orders array, and each entry pairs one order_id with the ids of that order's item lines.
 * Several orders can be asked about in one call.
 */
using Ms.Lazada.Sdk.Model.Request.OrderFulfilment;
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Request.OrderFulfilment
{
    public class GetShipmentProviderReq
    {
        /// <summary>
        /// 获取物流待选项
        /// </summary>
        [JsonProperty("getShipmentProvidersReq")]
        public GetShipmentProvidersBody GetShipmentProvidersReq { get; set; }
    }
    public class GetShipmentProvidersBody
    {
        /// <summary>
        /// 订单数据容器
        /// </summary>
        [JsonProperty("orders")]
        public GetShipmentProviderOrder[] Orders { get; set; }
    }

    /// <summary>
    /// OrderId is a non-nullable long, so an entry built without setting it carries 0.
    /// </summary>
    public class GetShipmentProviderOrder
    {
        /// <summary>
        /// 订单ID
        /// </summary>
        [JsonProperty("order_id")]
        public long OrderId { get; set; }

        /// <summary>
        /// 订单行ID
        /// </summary>
        [JsonProperty("order_item_ids")]
        public long[] OrderItemIds { get; set; }
    }
}
