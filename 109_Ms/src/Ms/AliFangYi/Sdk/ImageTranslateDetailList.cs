namespace Ms.AliFangYi.Sdk
{
    /// <summary>
    /// 图片翻译列表
    /// </summary>
    public class ImageTranslateDetailList
    {
        /// <summary>
        /// 目标语言的类型
        /// </summary>
        public string target_lang { get; set; }

        /// <summary>
        /// 源语言的类型
        /// </summary>
        public string source_lang { get; set; }

        /// <summary>
        /// 待翻译的图片 URL
        /// </summary>
        public string image_url { get; set; }

        /// <summary>
        /// 商品 ID
        /// </summary>
        public long product_id { get; set; }

        /// <summary>
        /// 商品所在平台
        /// </summary>
        public string platform { get; set; }

        /// <summary>
        /// 商品的批量改写顺序
        /// </summary>
        public int idx { get; set; }
    }
}
