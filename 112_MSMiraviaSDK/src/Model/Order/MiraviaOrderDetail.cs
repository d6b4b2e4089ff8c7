/*
 * Full view of one trade order: its detail lines with per-line amounts, plus the receiver's name,
 * phone, postal code and address, both as text and as a structured object.
 */
using MS.Miravia.SDK.Dtos.Response;
using Newtonsoft.Json;

namespace MS.Miravia.SDK.Model.Order
{
    public class MiraviaOrderDetail
    {
        public MiraviaOrderDetailLine[] order_lines { get; set; }
        public long order_create_time { get; set; }
        public long trade_order_id { get; set; }
        public string seller_memo { get; set; }
        public string buyer_full_name { get; set; }
        public string receiver_address { get; set; }
        /// <summary>
        /// Maps the snake-case JSON key onto the PascalCase property for Newtonsoft.Json; the other
        /// properties match their keys by name.
        /// </summary>
        [JsonProperty("receiver_address_info")]
        public MiraviaReceiverAddressInfo ReceiverAddressInfo { get; set; }
        public string receiver_name { get; set; }
        public string receiver_postal_code { get; set; }
        public string receiver_phone_number { get; set; }
    }
}
