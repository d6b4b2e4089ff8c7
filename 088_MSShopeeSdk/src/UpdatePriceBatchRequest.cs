namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 批量更新价格请求
    /// </summary>
    public class UpdatePriceBatchRequest
    {
        /// <summary>
        /// 商品ID
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// 修改后价格
        /// </summary>
        public double Price { get; set; }
    }
}
