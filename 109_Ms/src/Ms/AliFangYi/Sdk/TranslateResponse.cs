namespace Ms.AliFangYi.Sdk
{
    /// <summary>
    /// 翻译响应
    /// </summary>
    public class TranslateResponse : ErrorBase
    {
        /// <summary>
        /// Null when the call failed; result holds the translated text.
        /// </summary>
        public Alibaba_Seaking_Translate_Response alibaba_seaking_translate_response { get; set; }

        /// <summary>
        /// 响应结果
        /// </summary>
        public class Alibaba_Seaking_Translate_Response
        {
            /// <summary>
            /// 翻译结果
            /// </summary>
            public string result { get; set; }

            /// <summary>
            /// 请求号
            /// </summary>
            public string request_id { get; set; }
        }
    }
}
