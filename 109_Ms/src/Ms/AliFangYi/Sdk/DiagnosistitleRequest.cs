namespace Ms.AliFangYi.Sdk
{
    /// <summary>
    /// 标题诊断
    /// </summary>
    public class DiagnosistitleRequest
    {
        public DiagnosistitleRequest()
        {
            // -1 is the default category, sent when the caller sets none.
            category_id = -1;
        }

        /// <summary>
        /// 终端ID
        /// </summary>
        public long identifier { get; set; }

        /// <summary>
        /// 待检测标题的语言
        /// </summary>
        public string language { get; set; }

        /// <summary>
        /// 待检测的标题
        /// </summary>
        public string title { get; set; }

        /// <summary>
        /// 平台标识
        /// </summary>
        public string platform { get; set; }

        /// <summary>
        /// 品类ID
        /// </summary>
        public long category_id { get; set; }

        /// <summary>
        /// 扩展信息
        /// </summary>
        public string extra { get; set; }
    }
}
