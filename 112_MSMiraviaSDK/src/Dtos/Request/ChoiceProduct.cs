namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// 选品中心公共请求头
    /// </summary>
    public class ChoiceProduct
    {
        /// <summary>
        /// 请求方Miravia商家id
        /// </summary>
        public long channel_seller_id { get; set; }

        /// <summary>
        /// 与authtoken字段中的country值保持一致，例如：MY
        /// </summary>
        public string channel { get; set; }
    }
}
