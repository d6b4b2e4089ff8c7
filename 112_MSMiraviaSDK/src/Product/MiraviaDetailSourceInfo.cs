namespace MS.Miravia.SDK.Product
{
    /// <summary>
    /// 可点击详情来源信息
    /// </summary>
    public class MiraviaDetailSourceInfo
    {
        /// <summary>
        /// 语言
        /// </summary>
        public string locale { get; set; }
        /// <summary>
        /// Detail source for the locale above, one entry per language.
        /// </summary>
        public string web_detail { get; set; }
    }
}
