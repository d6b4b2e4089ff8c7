/*
 * Edits supply prices for SKUs of one product; each entry pairs a string SKU id with its supply
 * price, also a string.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// 编辑选品中心商品价格
    /// </summary>
    public class ChoiceProductPricesEditRequest : ChoiceProduct
    {
        /// <summary>
        /// 商品ID
        /// </summary>
        public long product_id { get; set; }
        public sku_price_model_list[] sku_price_model_list { get; set; }
    }

    public class sku_price_model_list
    {
        public string supply_price { get; set; }
        public string id { get; set; }
    }
}
