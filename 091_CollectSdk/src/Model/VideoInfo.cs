namespace CollectSdk.Model
{
    /// <summary>
    /// One product video together with its cover image.
    /// </summary>
    public class VideoInfo
    {
        /// <summary>
        /// 视频地址
        /// </summary>
        public string VideoUrl { get; set; }
        /// <summary>
        /// 封面图片
        /// </summary>
        public string CoverImageUrl { get; set; }
    }
}
