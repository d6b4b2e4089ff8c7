using Newtonsoft.Json;

namespace MS.Miravia.SDK.Dtos.Request.Logistics
{
    /// <summary>
    /// 物流API-创建运单
    /// </summary>
    public class DeclareShipmentRequest
    {
        /// <summary>
        /// 卖家ID
        /// </summary>
        [JsonProperty("seller_id")]
        public long SellerId { get; set; }

        /// <summary>
        /// 订单ID
        /// </summary>
        [JsonProperty("trade_order_id")]
        public string TradeOrderId { get; set; }

        /// <summary>
        /// 子订单ID列表(多个荔枝子订单ID通过、隔开)
        /// </summary>
        [JsonProperty("trade_order_item_id_list")]
        public string[] TradeOrderItemIdList { get; set; }

        /// <summary>
        /// 物流商编码
        /// </summary>
        [JsonProperty("shipment_provider_code")]
        public string ShipmentProviderCode { get; set; }

        /// <summary>
        /// 渠道类型：Cloud（云仓自建物流）RR（原体系-自建物流）
        /// </summary>
        [JsonProperty("channel_type")]
        public string ChannelType { get; set; }

        /// <summary>
        /// 运单号
        /// </summary>
        [JsonProperty("tracking_number")]
        public string TrackingNumber { get; set; }
    }
}
