/*
 * Answers a cancel request on one reverse order: the agreement is sent as a string, not a bool,
 * and the reason code is nullable so it can be left unset.
 */
using Newtonsoft.Json;
using Ms.Lazada.Sdk.Model.Attributes;

namespace Ms.Lazada.Sdk.Model.Request
{
    public class InitReverseOrderCancelDecideReq
    {
        /// <summary>
        /// 逆向订单ID
        /// </summary>
        [JsonProperty("reverse_order_id")]
        public long ReverseOrderId { get; set; }
        /// <summary>
        /// 是否同意取消
        /// </summary>
        [JsonProperty("agree_cancel")]
        public string  AgreeCancel { get; set; }
        /// <summary>
        /// 原因ID
        /// </summary>
        [JsonProperty("reason_code")]
        public long? ReasonCode { get; set; }
    }
}
