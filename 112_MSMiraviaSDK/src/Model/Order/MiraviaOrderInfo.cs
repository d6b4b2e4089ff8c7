/*
 * Summary of one trade order with basic lines; MiraviaOrderDetail adds receiver data and the
 * amounts per line.
 */
namespace MS.Miravia.SDK.Model.Order
{
    public class MiraviaOrderInfo
    {
        public MiraviaOrderLine[] order_lines { get; set; }
        public long order_create_time { get; set; }
        public long trade_order_id { get; set; }
        public string seller_memo { get; set; }
        public string buyer_full_name { get; set; }
    }
}
