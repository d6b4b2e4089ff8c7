namespace MS.Miravia.SDK.Product
{
    /// <summary>
    /// Title for one locale; a product holds one entry per language.
    /// </summary>
    public class MiraviaSubjectInfo
    {
        /// <summary>
        /// 语言
        /// </summary>
        public string locale { get; set; }
        /// <summary>
        /// 商品前台标题，最大长度150，max:150
        /// </summary>
        public string value { get; set; }
    }
}
