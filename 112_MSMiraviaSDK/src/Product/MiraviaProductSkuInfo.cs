namespace MS.Miravia.SDK.Product
{
    /// <summary>
    /// SKU as returned by a query, with server-assigned id and status.
    /// </summary>
    public class MiraviaProductSkuInfo : MiraviaProductPostSkuInfo
    {
        /// <summary>
        /// SKU ID
        /// </summary>
        public long sku_id { get; set; }
        /// <summary>
        /// 商品sku状态：active-上架状态、inactive-下架状态
        /// </summary>
        public string status { get; set; }
    }
}
