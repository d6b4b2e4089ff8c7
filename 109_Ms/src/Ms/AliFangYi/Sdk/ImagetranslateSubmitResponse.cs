/*
 * Reply to an image translation submission. The task_id it carries is what ImagetranslateResult
 * needs, together with the user token, to fetch per-item outcomes.
 */
namespace Ms.AliFangYi.Sdk
{
    /// <summary>
    /// 图片翻译提交服务
    /// </summary>
    public class ImagetranslateSubmitResponse : ErrorBase
    {
        /// <summary>
        /// Null when the reply holds only error_response.
        /// </summary>
        public Alibaba_Seaking_Imagetranslate_Submit_Response alibaba_seaking_imagetranslate_submit_response { get; set; }


        /// <summary>
        /// alibaba_seaking_imagetranslate_submit_response
        /// </summary>
        public class Alibaba_Seaking_Imagetranslate_Submit_Response
        {
            /// <summary>
            /// 任务ID
            /// </summary>
            public long task_id { get; set; }

            /// <summary>
            /// request_id
            /// </summary>
            public string request_id { get; set; }
        }

    }
}
