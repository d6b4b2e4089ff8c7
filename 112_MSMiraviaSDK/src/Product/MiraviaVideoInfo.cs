namespace MS.Miravia.SDK.Product
{
    /// <summary>
    /// 视频对象
    /// </summary>
    public class MiraviaVideoInfo
    {
        /// <summary>
        /// 视频地址
        /// </summary>
        public string video_url { get; set; }
        /// <summary>
        /// 封面地址
        /// </summary>
        public string poster_url { get; set; }
        /// <summary>
        /// 媒体文件类型
        /// </summary>
        public string media_type { get; set; }
        /// <summary>
        /// 媒体ID
        /// </summary>
        public long? media_id { get; set; }
    }
}
