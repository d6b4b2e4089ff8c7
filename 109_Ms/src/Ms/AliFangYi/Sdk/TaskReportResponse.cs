/*
 * Reply to a task report: a success flag plus request id under
 * alibaba_seaking_task_report_response, or the inherited error_response on failure.
 */
namespace Ms.AliFangYi.Sdk
{
    /// <summary>
    /// 任务上报响应
    /// </summary>
    public class TaskReportResponse : ErrorBase
    {
        /// <summary>
        /// Check for null before reading result; it is not set when the call failed.
        /// </summary>
        public Alibaba_Seaking_Task_Report_Response alibaba_seaking_task_report_response { get; set; }

        /// <summary>
        /// alibaba_seaking_task_report_response
        /// </summary>
        public class Alibaba_Seaking_Task_Report_Response
        {
            /// <summary>
            /// 服务调用
            /// </summary>
            public bool result { get; set; }

            /// <summary>
            /// request_id
            /// </summary>
            public string request_id { get; set; }

        }

    }

}
