/*
 * One reverse order tied to a trade order, with its request type enum, shipping type and the lines
 * it covers.
 */
using MS.Miravia.SDK.Dtos.Enum;

namespace MS.Miravia.SDK.Model.ReverseOrder
{
    public class MiraviaReverseOrderInfo
    {
        public ReverseRequestTypeEnum request_type { get; set; }
        public MiraviaReverseOrderLine[] reverse_order_line_dtolist { get; set; }
        public long trade_order_id { get; set; }
        public long reverse_order_id { get; set; }
        public string shipping_type { get; set; }
    }
}
