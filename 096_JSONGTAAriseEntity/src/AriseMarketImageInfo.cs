namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 营销图
    /// </summary>
    public class AriseMarketImageInfo
    {
        /// <summary>
        /// 图片类型
        /// </summary>
        public MarketImageType ImageType { get; set; }

        /// <summary>
        /// 图片地址
        /// </summary>
        public string Url { get; set; }
    }
}
