namespace Ms.AliFangYi.Sdk
{
    /// <summary>
    /// 图片翻译结果服务
    /// </summary>
    public class ImagetranslateResultRequest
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
