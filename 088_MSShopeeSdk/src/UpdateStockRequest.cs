namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 更新库存请求参数类
    /// </summary>
    public class UpdateStockRequest
    {
        /// <summary>
        /// 需要修改库存的商品ID
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// 商品库存（修改传增减值）
        /// </summary>
        public int Stock { get; set; }

    }
}
