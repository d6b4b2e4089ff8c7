/*
 * Extends the shop, product and warehouse lookup keys with a settable stock-out check record.
 */
using JSON.GTA.ERP.Entity;
using JSON.GTA.ERP.Interface;


namespace JSON.GTA.ERP.Interface
{
    /// <summary>
    /// 出仓选项
    /// </summary>
    public interface ISearchStockOutCheckInfo : ISearchWarehousePairInfo
    {
        StockOutCheckInfo StockOutCheckInfo { get; set; }
    }
}
