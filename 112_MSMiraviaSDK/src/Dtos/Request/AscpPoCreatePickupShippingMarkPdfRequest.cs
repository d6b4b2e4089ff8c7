/*
 * Names a pickup order, user and business type for producing the pickup's shipping mark PDF.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    public class AscpPoCreatePickupShippingMarkPdfRequest
    {
        public long channel_user_id { get; set; }
        public long biz_type { get; set; }
        public string pickup_order_number { get; set; }
    }
}
