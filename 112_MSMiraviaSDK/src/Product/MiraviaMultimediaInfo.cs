namespace MS.Miravia.SDK.Product
{
    /// <summary>
    /// 商品附加信息
    /// </summary>
    public class MiraviaMultimediaInfo
    {
        /// <summary>
        /// 商品主图的链接地址列表
        /// </summary>
        public string[] main_image_list { get; set; }
        /// <summary>
        /// 商品视频列表
        /// </summary>
        public MiraviaVideoInfo[] video_list { get; set; }
        /// <summary>
        /// 商品主图列表
        /// </summary>
        public MiraviaMarketImageInfo[] market_image_list { get; set; }
    }
}
