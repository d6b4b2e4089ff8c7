/*
 * Sets stock for the SKUs of one product, inheriting the seller, product and channel from
 * MiraviaQueryRequest.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    public class MiraviaSetStockRequest : MiraviaQueryRequest
    {
        /// <summary>
        /// sku编码，库存，每个变体的唯一编码
        /// </summary>
        public MiraviaSkuStockListModel[] MiraviaSkuStockListModel { get; set; }
    }

    public class MiraviaSkuStockListModel
    {
        /// <summary>
        /// Whole-unit stock for the SKU named by sku_id.
        /// </summary>
        public int sku_stock { get; set; }

        /// <summary>
        /// 变体的唯一编码
        /// </summary>
        public long sku_id { get; set; }
    }
}
