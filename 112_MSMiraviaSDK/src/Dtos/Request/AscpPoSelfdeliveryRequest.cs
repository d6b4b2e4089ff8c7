/*
 * Books a self-delivery into the warehouse for a list of purchase orders, with delivery type,
 * carrier, licence plate, express numbers, contact phone and estimated volume.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// 预约自送入仓
    /// </summary>
    public class AscpPoSelfdeliveryRequest
    {
        /// <summary>
        /// 商家类型    必填
        /// </summary>
        public long biz_type { get; set; }
        public long delivery_type { get; set; }
        public string logistics_service_provider { get; set; }
        public string appointment_license_plate { get; set; }
        public string[] appointment_express_no_list { get; set; }
        public string logistics_mark { get; set; }
        public string appointment_phone_number { get; set; }
        public string[] purchase_order_no_list { get; set; }
        /// <summary>
        /// The volume is a double here, unlike the string estimates used in the pickup order
        /// request.
        /// </summary>
        public double estimate_goods_volume { get; set; }
        public string self_delivery_scene_code { get; set; }

        /// <summary>
        /// 商家未登录id    必填
        /// </summary>
        public long channel_user_id { get; set; }
    }
}
