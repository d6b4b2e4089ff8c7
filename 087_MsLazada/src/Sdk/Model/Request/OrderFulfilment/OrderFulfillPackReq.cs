using Ms.Lazada.Sdk.Model.Attributes;
using Ms.Lazada.Sdk.Model.Request.OrderFulfilment;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ms.Lazada.Sdk.Model.Request.OrderFulfilment
{
    /// <summary>
    /// 包裹信息
    /// </summary>
    public class OrderFulfillPackReq
    {
        /// <summary>
        /// 包裹信息
        /// </summary>
        [JsonProperty("packReq")]
        public OrderFulfillPack PackReq{ get; set; }
    }

    /// <summary>
    /// 包裹信息
    /// </summary>
    public class OrderFulfillPack
    {
        /// <summary>
        /// 物流公司代码
        /// </summary>
        [JsonProperty("shipment_provider_code")]
        public string ShipmentProviderCode { get; set; }

        /// <summary>
        /// 配送类型: dropshipping 卖家自发货, cross_border 跨海派送, pickup 仓库自提
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty("delivery_type")]
        public ShipmentType DeliveryType { get; set; }

        /// <summary>
        /// 分配方式: CHANNELIZED: 系统分配物流商， NON_CHANNELIZED 卖家分配物流商
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty("shipping_allocate_type")]
        public ShippingAllocateType ShippingAllocateType { get; set; }

        /// <summary>
        /// 订单包 
        /// </summary>
        [JsonProperty("pack_order_list")]
        public PackOrderList[] PackOrderList{ get; set; }
    }

    /// <summary>
    /// 订单包
    /// </summary>
    public class PackOrderList
    {
        /// <summary>
        /// 订单中的商品明细 OrderItemId 列表
        /// </summary>
        [JsonFormat]
        [JsonProperty("order_item_list")]
        public long[] OrderItemList { get; set; }

        /// <summary>
        /// 订单ID
        /// </summary>
        [JsonProperty("order_id")]
        public long OrderId { get; set; }
    }
}
