/*
 * Looks up one self-delivery appointment by its number, together with the user and business type.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// 查询自送入仓详情
    /// </summary>
    public class AscpPoQuerysSelfdeliveryRequest
    {
        public string self_delivery_no { get; set; }
        public long channel_user_id { get; set; }
        public long biz_type { get; set; }
    }
}
