/*
 * Body for OrdersAPI.RefundOrder, carrying a refund reason string and an accompanying free-text
 * note.
 */
using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Request.Orders
{
    public class RefundRequest
    {
        [JsonProperty("refund_reason")]
        public string RefundReason { get; set; }

        [JsonProperty("refund_reason_note")]
        public string RefundReasonNote {get; set;}
    }
}
