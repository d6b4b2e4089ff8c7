namespace MS.Miravia.SDK.Product
{
    /// <summary>
    /// 海关编码
    /// </summary>
    public class MiraviaProductHsCodeInfo
    {
        /// <summary>
        /// 海关编码
        /// </summary>
        public string hs_code { get; set; }
        /// <summary>
        /// 海关编码名称
        /// </summary>
        public string text { get; set; }
    }
}
