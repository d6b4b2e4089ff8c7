/*
 * Sets SKU prices for one product, taking the seller, product id and channel from
 * MiraviaQueryRequest and adding one price entry per SKU.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    public class MiraviaSetPriceRequest : MiraviaQueryRequest
    {
        /// <summary>
        /// 变体sku的价格列表，每个变体的唯一编码
        /// </summary>
        public MiraviaSkuPriceListModel[] sku_price_model_list { get; set; }
    }

    /// <summary>
    /// sku_discount_price is nullable, so an entry can carry the base price alone.
    /// </summary>
    public class MiraviaSkuPriceListModel
    {
        /// <summary>
        /// 变体的折扣价格，精确到小数点后1位，不能和变体价格超过10%，编辑价格中变体的折扣价值无折扣价格，最低不能低于1.0美元
        /// </summary>
        public double? sku_discount_price { get; set; }
        /// <summary>
        /// 变体的价格，精确到小数点后1位
        /// </summary>
        public double sku_price { get; set; }
        /// <summary>
        /// 变体的唯一编码
        /// </summary>
        public long sku_id { get; set; }
    }
}
