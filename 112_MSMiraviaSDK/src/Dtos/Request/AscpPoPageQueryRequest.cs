/*
 * Filters purchase orders for a paged listing by number, order type, status and creation time
 * window; page index and size are nullable, while status and order type default to zero.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// 分页查询采购单
    /// </summary>
    public class AscpPoPageQueryRequest
    {
        public long channel_user_id { get; set; }
        public long biz_type { get; set; }
        public long? page_index { get; set; }
        public string purchase_order_no { get; set; }
        public long order_type { get; set; }
        public long? page_size { get; set; }
        public long status { get; set; }
        /// <summary>
        /// The creation time bounds are plain strings, so their format is not checked here.
        /// </summary>
        public string create_time_begin { get; set; }
        public string create_time_end { get; set; }
    }
}
