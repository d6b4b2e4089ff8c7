namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// A null category_id queries root categories.
    /// </summary>
    public class MiraviaCategoryRequest
    {
        public long channel_seller_id { get; set; }

        /// <summary>
        /// 渠道编码（与accessToken相关）
        /// </summary>
        public string channel { get; set; }

        /// <summary>
        /// 切换语言
        /// </summary>
        public string locale { get; set; }

        /// <summary>
        /// 类目 ID 如果携带代表查询时子类目
        /// 如果不携带代表查询根类目
        /// </summary>
        public long? category_id { get; set; }
    }
}
