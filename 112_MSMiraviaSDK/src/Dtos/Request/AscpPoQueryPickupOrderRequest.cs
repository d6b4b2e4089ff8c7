/*
 * Looks up one pickup order by its number, together with the user and business type.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// 查看包车详情
    /// </summary>
    public class AscpPoQueryPickupOrderRequest
    {
        public long channel_user_id { get; set; }
        public long biz_type { get; set; }
        public string pickup_order_number { get; set; }
    }
}
