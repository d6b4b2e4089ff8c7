/*
 * Filter and paging body for listing reverse orders: most filters are nullable or arrays, so an
 * unset filter stays distinct from 0 or false, while PageNo and PageSize are plain ints that are 0
 * unless assigned. ReturnToType and DisputeInProgress narrow the list further when given.
 */
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Request
{
    public class GetReverseOrdersForSellerReq
    {
        /// <summary>
        /// 订单状态
        /// </summary>
        [JsonProperty("ofc_status_list")]
        public string[] OfcStatusList { get; set; }
        /// <summary>
        /// 逆向订单ID
        /// </summary>
        [JsonProperty("reverse_order_id")]
        public long? ReverseOrderId { get; set; }
        /// <summary>
        /// 订单ID
        /// </summary>
        [JsonProperty("trade_order_id")]
        public long? TradeOrderId { get; set; }
        /// <summary>
        /// 逆向订单状态
        /// </summary>
        [JsonProperty("reverse_status_list")]
        public string[] ReverseStatusList { get; set; }
        /// <summary>
        /// 页数
        /// </summary>
        [JsonProperty("page_no")]
        public int PageNo { get; set; }
        /// <summary>
        /// 每页大小
        /// </summary>
        [JsonProperty("page_size")]
        public int PageSize { get; set; }
        /// <summary>
        /// 商品重新配送or退回到卖家, SHIP_TO_SELLER, SHIP_TO_ORIGINAL
        /// </summary>
        [JsonProperty("return_to_type")]
        public ReturnTypeEnum? ReturnToType { get; set; }
        /// <summary>
        /// 是否有新推送的纠纷
        /// </summary>
        [JsonProperty("dispute_in_progress")]
        public bool? DisputeInProgress { get; set; }
        /// <summary>
        /// These four time-range bounds have no JsonProperty attribute, so unlike the other fields
        /// they get no snake_case key here and go out under whatever name the serializer settings
        /// derive from the property name.
        /// </summary>
        public long? TradeOrderLineCreatedTimeRangeStart { get; set; }
        public long? TradeOrderLineCreatedTimeRangeEnd { get; set; }
        public long? ReverseOrderLineTimeRangeStart { get; set; }
        public long? ReverseOrderLineTimeRangeEnd { get; set; }
    }
}
