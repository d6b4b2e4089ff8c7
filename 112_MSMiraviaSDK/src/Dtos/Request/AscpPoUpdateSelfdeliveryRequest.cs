/*
 * Changes or cancels an existing self-delivery appointment, named by self_delivery_no, and carries
 * the same booking fields as the booking request.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// 取消预约更新
    /// </summary>
    public class AscpPoUpdateSelfdeliveryRequest
    {
        /// <summary>
        /// 商家类型    必填
        /// </summary>
        public long biz_type { get; set; }

        /// <summary>
        ///     商家未登录id    必填
        /// </summary>
        public long channel_user_id { get; set; }

        public string appointment_license_plate { get; set; }
        public string[] purchase_order_no_list { get; set; }
        public string self_delivery_no { get; set; }
        public string logistics_service_provider { get; set; }
        /// <summary>
        /// delivery_type is an int here while the booking request declares it as a long, so values
        /// must fit the int range.
        /// </summary>
        public int delivery_type { get; set; }
        public double estimate_goods_volume { get; set; }
        public string appointment_phone_number { get; set; }
        public string logistics_mark { get; set; }
        public string self_delivery_scene_code { get; set; }
        public string[] appointment_express_no_list { get; set; }
    }
}
