/*
 * Pages through the SKU lines of one purchase order; user id, page index and page size are
 * nullable and can stay null.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// 分页查询商品SKU明细
    /// </summary>
    public class AscpPoItemQueryRequest
    {
        public long? channel_user_id { get; set; }
        public long biz_type { get; set; }
        public long? page_index { get; set; }
        public string purchase_order_no { get; set; }
        public long? page_size { get; set; }
    }
}
