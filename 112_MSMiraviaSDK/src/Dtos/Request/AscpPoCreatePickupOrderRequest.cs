/*
 * Describes a pickup order: the purchase orders to collect, estimated volume, weight and box
 * count, a contact, and optional shipping, goods and car types.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// 创建包车订单
    /// </summary>
    public class AscpPoCreatePickupOrderRequest
    {
        public string estimated_volume { get; set; }
        public string[] order_no_list { get; set; }
        /// <summary>
        /// 格式："yyyy-MM-dd"（Gmt+8）
        /// </summary>
        public string estimated_pickup_date { get; set; }
        public long channel_user_id { get; set; }
        /// <summary>
        /// The nullable shipping, goods and car types can stay null, while the plain long fields
        /// default to zero.
        /// </summary>
        public long? shipping_method { get; set; }
        public long biz_type { get; set; }
        public string estimated_weight { get; set; }
        public Contact_Info_Dto contact_info_dto { get; set; }
        public long estimated_box_number { get; set; }
        public long? goods_type { get; set; }
        public long order_type { get; set; }
        public long? car_type { get; set; }
        /// <summary>
        /// Contact block nested in the pickup order; the area is given both as text and as a
        /// numeric id.
        /// </summary>
        public class Contact_Info_Dto
        {
            public string area { get; set; }
            public string address { get; set; }
            public string phone { get; set; }
            public string name { get; set; }
            public string address_context { get; set; }
            public long area_id { get; set; }
        }
    }
}
