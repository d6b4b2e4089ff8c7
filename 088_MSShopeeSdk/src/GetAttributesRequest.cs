namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 获取属性列表请求类
    /// </summary>
    public class GetAttributesRequest
    {
        /// <summary>
        /// 商品类别 ID
        /// </summary>
        public long CategoryId { get; set; }
        /// <summary>
        /// 语言代码.可以是“zh-hant”，“en”，“zh-Hans”，“pt”，“ms”，“id”，“th”，“vi”之一。
        /// </summary>
        public string Language { get; set; }
        /// <summary>
        /// 国家/地区代码(台湾：TW，新加坡：SG，马来西亚：MY，印度尼西亚：ID，菲律宾：PH，泰国：TH，越南：VN，印地语：IN，巴西：BR)
        /// </summary>
        public string Country { get; set; }
        /// <summary>
        /// 是否属于跨境店铺
        /// </summary>
        public bool Iscb { get; set; }
    }
}
