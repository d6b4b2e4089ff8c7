namespace Ms.AliFangYi.Sdk
{
    /// <summary>
    /// 图片识别
    /// </summary>
    public class ImagerecognizeRequest
    {
        /// <summary>
        /// 终端ID
        /// </summary>
        public long identifier { get; set; }
        /// <summary>
        /// 图片URL
        /// </summary>
        public string url { get; set; }
        /// <summary>
        /// 扩展信息
        /// </summary>
        public Extra extra { get; set; }
    }

}
