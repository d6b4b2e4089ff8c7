/*
 * Asks for the reason list of one reverse order line, named by its id, for a seller and channel.
 */
namespace MS.Miravia.SDK.Dtos.Request.ReverseOrder
{
    public class MiraviaReverseOrderReasonListRequest
    {
        public long reverse_order_line_id { get; set; }

        /// <summary>
        /// 渠道编码
        /// </summary>
        public string channel { get; set; }

        /// <summary>
        /// 渠道卖家id
        /// </summary>
        public long channel_seller_id { get; set; }
    }
}
