namespace MS.Miravia.SDK.Product
{
    /// <summary>
    /// 主图信息
    /// </summary>
    public class MiraviaMarketImageInfo
    {
        /// <summary>
        /// 图片类型
        /// </summary>
        public int image_type { get; set; }
        /// <summary>
        /// 图片链接
        /// </summary>
        public string url { get; set; }
    }
}
