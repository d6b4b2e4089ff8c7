namespace MS.Shopee.Sdk
{
    /// <summary>
    /// A plain variation entry given by name, in contrast to the tier-index variations.
    /// </summary>
    public class VariationRequest
    {
        /// <summary>
        /// 變種名稱
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 變種項目的價格
        /// </summary>
        public double Price { get; set; }

        /// <summary>
        /// 變種項目的庫存
        /// </summary>
        public int Stock { get; set; }
        /// <summary>
        /// 如果您想將物料的變更報告為店舖特有的商品 ID（SKU），則為0 - 50個字母文數字字元。 sku格式說明：https://seller.shopee.tw/faqs/1102/zh-hant
        /// </summary>
        public string Sku { get; set; }
    } 
}
