namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// Brand listing; a null category_id queries all brands.
    /// </summary>
    public class MiraviaBrandsListRequest
    {
        public long channel_seller_id { get; set; }

        /// <summary>
        /// 渠道简称
        /// </summary>
        public string channel { get; set; }

        /// <summary>
        /// 查询语言
        /// </summary>
        public string locale { get; set; }

        /// <summary>
        /// 查询指定类目下的品牌；不传查询全部品牌
        /// </summary>
        public long? category_id { get; set; }
    }
}
