namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 更新变体库存请求参数类
    /// </summary>
    public class UpdateVariationStockRequest
    {
        /// <summary>
        /// 父产品的ID
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// 需要修改库存的变体ID
        /// </summary>
        public long VariationId { get; set; }
        /// <summary>
        /// 商品库存（需要增加的数量）
        /// </summary>
        public int Stock { get; set; }
    }
}
