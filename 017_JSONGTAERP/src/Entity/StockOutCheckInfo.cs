/*
 * Extends warehouse stock info with an outbound-review flag.
 */
namespace JSON.GTA.ERP.Entity
{
    public class StockOutCheckInfo : WarehouseStockInfo
    {
        /// <summary>
        /// 是否需要出库复核
        /// </summary>
        public bool StockChecking { get; set; }
    }
}
