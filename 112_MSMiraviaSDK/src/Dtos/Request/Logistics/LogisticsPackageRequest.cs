using MS.Miravia.SDK.Dtos.Enum;
using Newtonsoft.Json;

namespace MS.Miravia.SDK.Dtos.Request.Logistics
{
    /// <summary>
    /// 物流API-拣货打包
    /// </summary>
    public class LogisticsPackageRequest
    {
        /// <summary>
        /// 卖家ID
        /// </summary>
        [JsonProperty("seller_id")]
        public long SellerId { get; set; }

        /// <summary>
        /// 操作方式：1 拣货 2 打包
        /// </summary>
        [JsonProperty("operate_way")]
        public OperateWayEnum OperateWay { get; set; }

        /// <summary>
        /// 订单ID
        /// </summary>
        [JsonProperty("trade_order_id")]
        public string TradeOrderId { get; set; }

        /// <summary>
        /// 订单子项ID列表（多个荔枝子订单ID通过、隔开，目前要求必填）
        /// </summary>
        [JsonProperty("trade_order_item_id_list")]
        public string[] TradeOrderItemIdList { get; set; }

        /// <summary>
        /// 物流商简码
        /// </summary>
        [JsonProperty("shipment_provider_code")]
        public string ShipmentProviderCode { get; set; }

        /// <summary>
        /// 渠道类型：Cloud（云仓自建物流）RR（原体系-自建物流）
        /// </summary>
        [JsonProperty("channel_type")]
        public string ChannelType { get; set; }
    }
}
