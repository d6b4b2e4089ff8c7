namespace Ms.AliFangYi.Sdk
{
    /// <summary>
    /// 图片翻译服务
    /// </summary>
    public class ImagetranslateRequest
    {
        /// <summary>
        /// 终端ID
        /// </summary>
        public long identifier { get; set; }

        /// <summary>
        /// 目标语言类型
        /// </summary>
        public string target_lang { get; set; }

        /// <summary>
        /// 源语言的类型
        /// </summary>
        public string source_lang { get; set; }

        /// <summary>
        /// 翻译的图片链接
        /// </summary>
        public string url { get; set; }

        /// <summary>
        /// 扩展信息
        /// </summary>
        public Extra extra { get; set; }
    }

}
