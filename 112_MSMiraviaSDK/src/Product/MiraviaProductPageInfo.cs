/*
 * One page of a product list: the paging counters, all int, plus the product summaries on that
 * page.
 */
namespace MS.Miravia.SDK.Product
{
    /// <summary>
    /// 商品列表分页结果
    /// </summary>
    public class MiraviaProductPageInfo
    {
        public int total_page { get; set; }
        /// <summary>
        /// page_size
        /// </summary>
        public int page_size { get; set; }
        public int total_count { get; set; }
        public int current_page { get; set; }
        public MiraviaProductPageListInfo[] product_list { get; set; }
    }
}
