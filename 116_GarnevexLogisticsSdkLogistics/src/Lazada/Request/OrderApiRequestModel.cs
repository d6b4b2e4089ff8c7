using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Garnevex.Logistics.Sdk.Common;

namespace Garnevex.Logistics.Sdk.Logistics.Lazada.Request
{
    /// <summary>
    ///  demo请求实体模型
    /// </summary>
    class OrderFulfillPackReqApiModel : ShopAccountModel
    {
        /// <summary>
        /// 打包
        /// </summary>
        [JsonProperty("packReq")]
        public OrderFulfillPack PackReq { get; set; }

    }
    /// <summary>
    /// The request body for one pack call. Each PackOrderList pairs one order id with the item ids
    /// to pack under it.
    /// </summary>
    public class OrderFulfillPack
    {

        /// <summary>
        /// 物流提供商
        /// </summary>
        [JsonProperty("shipment_provider_code")]
        public string ShipmentProviderCode { get; set; }
        /// <summary>
        /// 配送类型
        /// </summary>
        [JsonProperty("delivery_type")]
        public ShipmentType DeliveryType { get; set; }
        /// <summary>
        /// 物流分配类型
        /// </summary>
        [JsonProperty("shipping_allocate_type")]
        public ShippingAllocateType ShippingAllocateType { get; set; }
        /// <summary>
        /// 订单打包列表
        /// </summary>
        [JsonProperty("pack_order_list")]
        public PackOrderList[] PackOrderList { get; set; }
    }
    /// <summary>
    /// PackOrderList
    /// </summary>
    public class PackOrderList
    {
        /// <summary>
        /// 订单商品ID
        /// </summary>
        [JsonProperty("order_item_list")]
        public long[] OrderItemList { get; set; } 

        /// <summary>
        /// 订单ID
        /// </summary>
        [JsonProperty("order_id")]
        public long OrderId { get; set; } 
    }

    /// <summary>
    ///  demo请求实体模型
    /// </summary>
    class OrderDocumentRequestApiModel : ShopAccountModel
    {
        /// <summary>
        /// 获取物流面单产生物流单号的功能
        /// </summary>
        [JsonProperty("doc_type")]
        public DocType DocType { get; set; }
        /// <summary>
        /// 打包完成后的订单物品ID列表
        /// </summary>
        [JsonProperty("order_item_ids")]
        public long[] OrderItemIds { get; set; }
    }


    /// <summary>
    ///  demo请求实体模型
    /// </summary>
    class OrderPackRequestApiModel : ShopAccountModel
    {
        /// <summary>
        /// 指定承运商
        /// </summary>
        [JsonProperty("shipping_provider")]
        public string ShippingProvider { get; set; }
        /// <summary>
        /// 配送、送达类型
        /// </summary>
        [JsonProperty("delivery_type")]
        public ShipmentType DeliveryType { get; set; }
        /// <summary>
        /// 需要打包的订单物品ID
        /// </summary>
        [JsonProperty("order_item_ids")]
        public long[] OrderItemIds { get; set; }
    }
}
