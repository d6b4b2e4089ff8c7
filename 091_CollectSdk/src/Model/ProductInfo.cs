using CollectSdk.Common;

namespace CollectSdk.Model
{
    /// <summary>
    /// One collected product page, keeping the raw HTML parts as fetched alongside the id, title
    /// and first image.
    /// </summary>
    public class ProductInfo
    {
        /// <summary>
        /// Records which platform the page came from.
        /// </summary>
        public PlatFormType PlatFormType { get; set; }
        /// <summary>
        /// 网页Url
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// 基础信息html
        /// </summary>
        public string BaseInfoHtml { get; set; }
        /// <summary>
        /// 商品详情html
        /// </summary>
        public string DetailHtml { get; set; }

        public string ProductMobileDeteil { get; set; }
       
        public string UsUrlDeteil { get; set; }
        //SKUhtml
        public string SkuHtml { get; set; }
        /// <summary>
        /// 商品Id
        /// </summary>
        public string ProductId { get; set; }
        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 首图
        /// </summary>
        public string Image { get; set; }

    }


}
