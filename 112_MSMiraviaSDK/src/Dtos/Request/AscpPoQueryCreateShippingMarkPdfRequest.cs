/*
 * Asks for a purchase order's shipping mark PDF; box_number is nullable, so it can stay null.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// 下载箱唛
    /// </summary>
    public class AscpPoQueryCreateShippingMarkPdfRequest
    {
        public long? box_number { get; set; }
        public long channel_user_id { get; set; }
        public long biz_type { get; set; }
        public string purchase_order_no { get; set; }
    }
}
