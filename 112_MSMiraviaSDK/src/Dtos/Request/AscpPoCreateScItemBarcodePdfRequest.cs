/*
 * Names the purchase order, user and business type for which an item barcode PDF is generated.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// 生成商品条码
    /// </summary>
    public class AscpPoCreateScItemBarcodePdfRequest
    {
        public long channel_user_id { get; set; }
        public long biz_type { get; set; }
        public string purchase_order_no { get; set; }
    }
}
