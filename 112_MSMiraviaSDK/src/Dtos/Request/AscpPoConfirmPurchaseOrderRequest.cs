/*
 * Holds the purchase order number, user and business type for a confirmation, plus a flag to
 * confirm every quantity.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// 确认采购订单
    /// </summary>
    public class AscpPoConfirmPurchaseOrderRequest
    {
        public string channel_user_id { get; set; }
        public long biz_type { get; set; }
        public string purchase_order_no { get; set; }
        public bool all_quantity_confirm { get; set; }
    }
}
