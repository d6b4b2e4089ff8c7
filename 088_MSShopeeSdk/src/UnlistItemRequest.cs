namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 上下架产品
    /// </summary>
    public class UnlistItemRequest
    {
        /// <summary>
        /// 单个产品ID
        /// </summary>
        public long item_id { get; set; }

        /// <summary>
        /// 产品状态 (true:下架, false: 上架)
        /// </summary>
        public bool unlist { get; set; }
    }
}
