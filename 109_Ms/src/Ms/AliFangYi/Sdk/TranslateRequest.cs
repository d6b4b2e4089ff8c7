namespace Ms.AliFangYi.Sdk
{
   /// <summary>
   /// 翻译请求
   /// </summary>
    public class TranslateRequest
    {
        /// <summary>
        /// 终端ID
        /// </summary>
        public long identifier { get; set; }

        /// <summary>
        /// 目标语言的类型
        /// </summary>
        public string target_lang { get; set; }

        /// <summary>
        /// 源语言的类型
        /// </summary>
        public string source_lang { get; set; }

        /// <summary>
        /// 待翻译文本
        /// </summary>
        public string source_text { get; set; }

        /// <summary>
        /// 源文本的格式
        /// </summary>
        public string source_format { get; set; }

        /// <summary>
        /// 翻译场景的类型
        /// </summary>
        public string field_type { get; set; }

        /// <summary>
        /// 扩展信息
        /// </summary>
        public Extra extra { get; set; }
    }

}
