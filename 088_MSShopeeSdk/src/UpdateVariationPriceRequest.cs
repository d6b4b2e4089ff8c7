namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 更新变体的价格请求参数类
    /// </summary>
    public class UpdateVariationPriceRequest
    {
        /// <summary>
        /// 父产品的ID
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// 需要修改价格的变体ID
        /// </summary>
        public long VariationId { get; set; }
        /// <summary>
        /// 商品价格
        /// </summary>
        public double Price { get; set; }
    }
}
