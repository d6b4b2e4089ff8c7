/*
 * Typed result of the AI title call: the generated titles arrive as a string array, and a failed
 * call fills the inherited error_response instead.
 */
namespace Ms.AliFangYi.Sdk
{
    /// <summary>
    /// AI 标题生成 响应
    /// </summary>
    public class AiTitleGenerateResponse : ErrorBase
    {
        public Alibaba_Seaking_AiTitleGenerate_Response alibaba_seaking_aititlegenerate_response { get; set; }

        /// <summary>
        /// alibaba_seaking_aititlegenerate_response
        /// </summary>
        public class Alibaba_Seaking_AiTitleGenerate_Response
        {
            public result_list result_list { get; set; }
        }

        public class result_list
        {
            public string[] json { get; set; }
        }

    }
}
