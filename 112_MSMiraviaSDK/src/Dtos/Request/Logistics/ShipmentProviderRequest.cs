/*
 * Builds the logistics-plan query. ShipmentProviderReq wraps the inner request, so when flattened
 * it becomes one "shipment_provider_request" parameter whose JSON uses the JsonProperty names.
 */
using MS.Miravia.SDK.Dtos.Enum;
using Newtonsoft.Json;

namespace MS.Miravia.SDK.Dtos.Request.Logistics
{
    /// <summary>
    /// 获取物流方案信息
    /// </summary>
    public class ShipmentProviderReq
    {
        /// <summary>
        /// Json.NET writes OperateWay through its string converter, so SellerId 7 with PICKUP
        /// serializes as {"seller_id":7,"operate_way":"PICKUP",...}.
        /// </summary>
        [JsonProperty("shipment_provider_request")]
        public ShipmentProviderRequest Request { get; set; } = null!;
    }

    /// <summary>
    /// 获取物流方案信息
    /// </summary>
    public class ShipmentProviderRequest
    {
        /// <summary>
        /// 卖家Id
        /// </summary>
        [JsonProperty("seller_id")]
        public long SellerId { get; set; }

        /// <summary>
        /// 操作方式
        /// </summary>
        [JsonProperty("operate_way")]
        public OperateWayEnum OperateWay { get; set; }
        /// <summary>
        /// 订单Id
        /// </summary>
        [JsonProperty("trade_order_id")]
        public string TradeOrderId { get; set; }

        /// <summary>
        /// 订单商品行Id列表
        /// </summary>
        [JsonProperty("trade_order_item_id_list")]
        public string[] TradeOrderItemIdList { get; set; }

        /// <summary>
        /// 渠道类型
        /// </summary>
        [JsonProperty("channel_type")]
        public string ChannelType { get; set; }
    }
}
