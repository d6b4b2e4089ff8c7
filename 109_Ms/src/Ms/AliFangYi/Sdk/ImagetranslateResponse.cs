/*
 * Reply to the one-step image translation; the result comes back as one string, and a failed call
 * leaves the wrapper null and fills error_response.
 */
namespace Ms.AliFangYi.Sdk
{
    /// <summary>
    /// 图片翻译服务
    /// </summary>
    public class ImagetranslateResponse : ErrorBase
    {
        public Alibaba_Seaking_Imagetranslate_Response alibaba_seaking_imagetranslate_response { get; set; }


        /// <summary>
        /// alibaba_seaking_imagetranslate_response
        /// </summary>
        public class Alibaba_Seaking_Imagetranslate_Response
        {
            /// <summary>
            /// 图像翻译结果
            /// </summary>
            public string result { get; set; }
        }

    }
}
