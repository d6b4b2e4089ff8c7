using Newtonsoft.Json;

namespace Garnevex.Logistics.Sdk.Logistics.Lazada.Response
{
    /// <summary>
    /// 打包输出模型
    /// createOrderPack
    /// </summary>
    public class OrderFulfillPackResModel
    {

        /// <summary>
        /// 打包订单列表
        /// </summary>
        [JsonProperty("pack_order_list")]
        public OrderFulfillPackOrderList[] PackOrderList { get; set; }
    }
    /// <summary>
    /// 打包订单列表
    /// </summary>
    public class OrderFulfillPackOrderList
    {
        /// <summary>
        /// 订单ID
        /// </summary>
        [JsonProperty("order_id")]
        public long OrderId { get; set; }
        /// <summary>
        /// 订单商品ID列表
        /// </summary>
        [JsonProperty("order_item_list")]
        public OrderFulfillPackOrderItemList[] OrderItemList { get; set; }
    }
    /// <summary>
    /// OrderItemList
    /// </summary>
    public class OrderFulfillPackOrderItemList
    {

        /// <summary>
        /// 订单商品ID
        /// </summary>
        [JsonProperty("order_item_id")]
        public long OrderItemId { get; set; }
        /// <summary>
        /// 消息 item_err_code为0时值为null;item_err_code不为0时值为：选定物流商与原订单物流商不同，将使用选定物流商，原订单物流商将被忽略
        /// </summary>
        [JsonProperty("msg")]
        public string Msg { get; set; }
        /// <summary>
        /// 订单商品操作码
        /// 烧单号码已被使用,请联系物流服务提供商申请更多烧单号码物流为自配送
        /// 物流为菜鸟小包挂号平邮
        /// </summary>
        [JsonProperty("item_err_code")]
        public string ItemErrCode { get; set; }

        /// <summary>
        /// 追踪码 
        /// </summary>
        [JsonProperty("tracking_number")]
        public string TrackingNumber { get; set; }

        /// <summary>
        /// 物流商名称
        /// </summary>
        [JsonProperty("shipment_provider")]
        public string ShipmentProvider { get; set; }

        /// <summary>
        /// 包裹ID
        /// </summary>
        [JsonProperty("package_id")]
        public string PackageId { get; set; }

        /// <summary>
        /// 重试 默认false
        /// </summary>
        [JsonProperty("retry")]
        public bool Retry { get; set; }


    }
}
