/*
 * Holds one shop product category with its display order, SEO texts and child categories. ParentId
 * 0 marks a top-level category. The category dialog builds its tree from ParentId over a flat
 * array, not from ChildCategorys.
 */
namespace JSON.GTA.Shopyy.Entity
{
    /// <summary>
    /// 店铺商品分类
    /// </summary>
    public class ProductCategory
    {
        public long CategoryId { get; set; }

        /// <summary>
        /// 上级分类ID，0为顶级
        /// </summary>
        public long ParentId { get; set; }

        /// <summary>
        /// 店铺标识
        /// </summary>
        public string Identifier { get; set; }

        public string CatetoryName { get; set; }

        /// <summary>
        /// 中文名
        /// </summary>
        public string CatetoryCnName { get; set; }

        public long ListOrder { get; set; }

        public string SeoTitle { get; set; }

        public string SeoKeywords { get; set; }

        public string SeoDescript { get; set; }

        /// <summary>
        /// 子分类
        /// </summary>
        public ProductCategory[] ChildCategorys { get; set; }
    }
}
