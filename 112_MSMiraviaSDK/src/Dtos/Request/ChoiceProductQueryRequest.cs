namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// 查看选品中心商品
    /// </summary>
    public class ChoiceProductQueryRequest : ChoiceProduct
    {
        /// <summary>
        /// 商品ID
        /// </summary>
        public long product_id { get; set; }
    }
}
