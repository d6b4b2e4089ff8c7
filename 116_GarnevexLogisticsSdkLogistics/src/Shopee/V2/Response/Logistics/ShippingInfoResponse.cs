/*
 * Shape of a shipping document info reply. One Shipping_document_info holds the channel id,
 * carrier, tracking numbers, zone, COD and declaration flags, lane and warehouse data, plus a
 * nested recipient address and three-level recipient and sender sort codes.
 */
namespace Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Response.Logistics
{
    #region 辅助类
    public class Recipient_address
    {
        public string name { get; set; }

        public string phone { get; set; }

        public string town { get; set; }

        public string district { get; set; }

        public string city { get; set; }

        public string state { get; set; }

        public string region { get; set; }

        public string zipcode { get; set; }

        /// <summary>
        /// full_address is kept next to its parts, so both forms are available.
        /// </summary>
        public string full_address { get; set; }
    }

    public class Recipient_sort_code
    {
        /// <summary>
        /// Sort codes come in three ranked levels, mirrored for sender and recipient.
        /// </summary>
        public string first_recipient_sort_code { get; set; }

        public string second_recipient_sort_code { get; set; }

        public string third_recipient_sort_code { get; set; }
    }

    public class Sender_sort_code
    {
        public string first_sender_sort_code { get; set; }

        public string second_sender_sort_code { get; set; }

        public string third_sender_sort_code { get; set; }
    }
    #endregion

    public class Shipping_document_info
    {
        /// <summary>
        /// Int, matching the Int32 logistics_channel_id in LogisticsItem.
        /// </summary>
        public int logistics_channel_id { get; set; }

        public string shipping_carrier { get; set; }

        /// <summary>
        /// One of three tracking fields; tracking_number, shopee_tracking_number and
        /// last_mile_tracking_number are separate strings.
        /// </summary>
        public string tracking_number { get; set; }

        public string zone { get; set; }

        public Recipient_address recipient_address { get; set; }

        /// <summary>
        /// cod and goods_to_declare are non-nullable bools, so they read as false unless set.
        /// </summary>
        public bool cod { get; set; }

        public Recipient_sort_code recipient_sort_code { get; set; }

        public Sender_sort_code sender_sort_code { get; set; }

        public string service_code { get; set; }

        public string first_mile_name { get; set; }

        public string last_mile_name { get; set; }

        public bool goods_to_declare { get; set; }

        public string lane_code { get; set; }

        public string warehouse_address { get; set; }

        public string warehouse_id { get; set; }

        public string shopee_tracking_number { get; set; }

        public string last_mile_tracking_number { get; set; }
    }

    /// <summary>
    /// Response B.1.1.10.4
    /// </summary>
    public class ShippingInfoResponse
    {
        public Shipping_document_info shipping_document_info { get; set; }
    }
}
