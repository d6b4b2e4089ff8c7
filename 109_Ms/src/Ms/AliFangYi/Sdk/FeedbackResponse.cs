namespace Ms.AliFangYi.Sdk
{
    /// <summary>
    /// 翻译接口反馈响应
    /// </summary>
    public class FeedbackResponse : ErrorBase
    {
        /// <summary>
        /// Null when the call failed.
        /// </summary>
        public Alibaba_Seaking_Feedback_Response alibaba_seaking_feedback_response { get; set; }

        /// <summary>
        /// 响应结果
        /// </summary>
        public class Alibaba_Seaking_Feedback_Response
        {
            /// <summary>
            /// 调用是否成功
            /// </summary>
            public bool result { get; set; }
        }
    }
}
