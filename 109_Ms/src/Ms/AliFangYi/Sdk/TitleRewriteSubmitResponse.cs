/*
 * Reply to a title rewrite submission, carrying the task_id that TitlerewriteResult takes to fetch
 * the rewritten titles later.
 */
namespace Ms.AliFangYi.Sdk
{
    /// <summary>
    /// 标题改写提交服务
    /// </summary>
    public class TitleRewriteSubmitResponse : ErrorBase
    {
        /// <summary>
        /// Left null if the reply only contains error_response, so task_id must be read through a
        /// null check.
        /// </summary>
        public Alibaba_Seaking_Titlerewrite_Submit_Response alibaba_seaking_titlerewrite_submit_response { get; set; }


        /// <summary>
        /// alibaba_seaking_titlerewrite_submit_response
        /// </summary>
        public class Alibaba_Seaking_Titlerewrite_Submit_Response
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
