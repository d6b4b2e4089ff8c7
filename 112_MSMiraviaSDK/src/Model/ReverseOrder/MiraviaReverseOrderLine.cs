/*
 * One line of a reverse order: the SKU and product, the buyer, the reason, status values, the
 * refund flag and amount, and timestamps. reverse_status is an enum, while ofc_status,
 * goods_status and whqc_decision stay plain strings. Money is a bare decimal with no currency
 * field. The line timestamps are long, but trade_order_gmt_create is a string.
 */
using MS.Miravia.SDK.Dtos.Enum;

namespace MS.Miravia.SDK.Model.ReverseOrder
{
    public class MiraviaReverseOrderLine
    {
        public string refund_payment_method { get; set; }
        public string ofc_status { get; set; }
        public decimal item_unit_price { get; set; }
        public string platform_sku_id { get; set; }
        public bool dispute { get; set; }
        public string reason_text { get; set; }
        public long return_order_line_gmt_create { get; set; }
        public string ean_number { get; set; }
        public string trade_order_gmt_create { get; set; }
        public MiraviaReverseOrderProduct product_dto { get; set; }
        public string seller_sku_id { get; set; }
        public ReverseStatusEnum reverse_status { get; set; }
        public MiraviaReverseOrderBuyer buyer { get; set; }
        public string whqc_decision { get; set; }
        public bool need_refund { get; set; }
        public long reverse_order_line_id { get; set; }
        public string goods_status { get; set; }
        public long return_order_line_gmt_modified { get; set; }
        public long reason_code { get; set; }
        public long trade_order_line_id { get; set; }
        public decimal refund_amount { get; set; }
    }
}
