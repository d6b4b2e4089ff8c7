namespace GTA.Collect.Model.Product
{
    /// <summary>
    /// One 1688 union search result. OfferId is the numeric product id, and Price is a double, not
    /// an exact decimal.
    /// </summary>
    public class Union1688Goods
    {
        /// <summary>
        /// 商品详情页URL地址
        /// </summary>
        public string DetailUrl { get; set; }

        /// <summary>
        /// 商品主图URL地址
        /// </summary>
        public string ImgUrl { get; set; }

        /// <summary>
        /// 长链接地址
        /// </summary>
        public string LongClickUrl { get; set; }

        /// <summary>
        /// 商品Id
        /// </summary>
        public long OfferId { get; set; }

        /// <summary>
        /// 商品价格
        /// </summary>
        public double Price { get; set; }

        /// <summary>
        /// 销量
        /// </summary>
        public long SaleCount { get; set; }

        /// <summary>
        /// 商品标题
        /// </summary>
        public string Title { get; set; }
    }
}
