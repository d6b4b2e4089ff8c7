/*
 * Names one order and the item lines to check; OrderItemIdList has no JsonFormat attribute, which
 * some other id arrays in this namespace carry.
 */
using Newtonsoft.Json;
using Ms.Lazada.Sdk.Model.Attributes;

namespace Ms.Lazada.Sdk.Model.Request
{
    public class OrderCancelValidateReq
    {
        /// <summary>
        /// 订单号
        /// </summary>
        [JsonProperty("order_id")]
        public long OrderId { get; set; }

        /// <summary>
        /// 订单行ID 数组
        /// </summary>
        [JsonProperty("order_item_id_list")]
        public long[] OrderItemIdList { get; set; }
    }
}
