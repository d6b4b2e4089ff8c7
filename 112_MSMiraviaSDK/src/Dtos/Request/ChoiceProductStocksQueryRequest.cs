namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// 查看商品库存
    /// </summary>
    public class ChoiceProductStocksQueryRequest : ChoiceProduct
    {
        /// <summary>
        /// 商品ID
        /// </summary>
        public long product_id { get; set; }
    }
}
