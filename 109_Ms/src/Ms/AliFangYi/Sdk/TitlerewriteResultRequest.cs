namespace Ms.AliFangYi.Sdk
{
    /// <summary>
    /// 标题改写结果服务
    /// </summary>
    public class TitlerewriteResultRequest
    {
        /// <summary>
        /// 任务ID
        /// </summary>
        public long task_id { get; set; }

        /// <summary>
        /// 用户 token
        /// </summary>
        public string token { get; set; }

    }
}
