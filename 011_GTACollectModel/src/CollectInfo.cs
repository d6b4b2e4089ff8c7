namespace GTA.Collect.Model
{
    /// <summary>
    /// A product model plus the raw base and detail page HTML collected for it.
    /// </summary>
    public class CollectInfo : Product.ProductModel
    {
        /// <summary>
        /// 商品基本信息HTML页面
        /// </summary>
        public string BaseHtml { get; set; }
        /// <summary>
        /// 商品详情页html
        /// </summary>
        public string DetailHtml { get; set; }
    }
}
