namespace Ms.AliFangYi.Sdk
{
    /// <summary>
    /// 改写商品
    /// </summary>
    public class TitleRewriteDetailList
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
        /// 目标平台的品类
        /// </summary>
        public string category_name { get; set; }

        /// <summary>
        /// 目标品类 ID
        /// </summary>
        public long category_id { get; set; }

        /// <summary>
        /// 待改写的原始标题
        /// </summary>
        public string title { get; set; }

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

        /// <summary>
        /// 图片Url
        /// </summary>
        public string image_url { get; set; }

    }
}
