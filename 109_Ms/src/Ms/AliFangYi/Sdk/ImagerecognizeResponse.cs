/*
 * Image recognition reply: a single result string under alibaba_seaking_imagerecognize_response,
 * with failures reported through the inherited error_response.
 */
namespace Ms.AliFangYi.Sdk
{
    /// <summary>
    /// 图片识别
    /// </summary>
    public class ImagerecognizeResponse : ErrorBase
    {
        public Alibaba_Seaking_Imagerecognize_Response alibaba_seaking_imagerecognize_response { get; set; }

        /// <summary>
        /// 响应结果
        /// </summary>
        public class Alibaba_Seaking_Imagerecognize_Response
        {
            /// <summary>
            /// 标品类目
            /// </summary>
            public string result { get; set; }
        }
    }
}
