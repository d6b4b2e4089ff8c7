namespace MS.Miravia.SDK.Product
{
    /// <summary>
    /// Product fields shared by the create payload and the queried product; the queried type adds
    /// ids and timestamps.
    /// </summary>
    public class MiraviaProductBaseInfo
    {
        /// <summary>
        /// 商品前台标题，最大长度150，max:150
        /// </summary>
        public MiraviaSubjectInfo[] subject_list { get; set; }
        /// <summary>
        /// SKU列表
        /// </summary>
        public MiraviaProductSkuInfo[] product_sku_list { get; set; }
        /// <summary>
        /// 商品附加信息
        /// </summary>
        public MiraviaMultimediaInfo multimedia { get; set; }
        /// <summary>
        /// 是否本土商品，0：否，1：是
        /// </summary>
        public int delivery_self { get; set; }
        /// <summary>
        /// 商品描述数据语言
        /// </summary>
        public string locale { get; set; }
        /// <summary>
        /// 可点击详情来源列表
        /// </summary>
        public MiraviaDetailSourceInfo[] detail_source_list { get; set; }
        /// <summary>
        /// 属性列表
        /// </summary>
        public MiraviaProductPropertyInfo[] product_property_list { get; set; }
        /// <summary>
        /// 类目ID
        /// </summary>
        public long category_id { get; set; }
        /// <summary>
        /// 商品价格所用币种
        /// </summary>
        public string currency_code { get; set; }
        /// <summary>
        /// 海关编码
        /// </summary>
        public MS.Miravia.SDK.Product.MiraviaProductHsCodeInfo hs_code_do { get; set; }
    }
}
