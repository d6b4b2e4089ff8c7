namespace MS.Shopee.Sdk
{
    /// <summary>
    /// Pairs one attribute value as it was received with its translated form.
    /// </summary>
    public class AttrValueInfo
    {
        /// <summary>
        /// 原始属性值
        /// </summary>
        public string OriginalValue { get; set; }
        /// <summary>
        /// 翻译后的属性值
        /// </summary>
        public string TranslateValue { get; set; }
    }
    
}
