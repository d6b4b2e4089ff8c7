/*
 * Lists selection-center products a page at a time, narrowed by an optional search condition.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// 查询商品列表
    /// </summary>
    public class ChoiceProductsListRequest : ChoiceProduct
    {
        public long page_size { get; set; }
        public long current_page { get; set; }
        public search_condition_do search_condition_do { get; set; }
    }

    /// <summary>
    /// Filter fields; the update and create bounds and the category id are strings, and only
    /// product_id is a nullable number.
    /// </summary>
    public class search_condition_do
    {
        public string update_before { get; set; }
        public string leaf_category_id { get; set; }
        public long? product_id { get; set; }
        public string update_after { get; set; }
        public string product_status { get; set; }
        public string create_before { get; set; }
        public string create_after { get; set; }
    }
}
