/*
 * Extends the shop, product and warehouse lookup keys with a settable chosen stock-location
 * record.
 */
using JSON.GTA.ERP.Entity;
using JSON.GTA.ERP.Interface;


namespace JSON.GTA.ERP.Interface
{
    /// <summary>
    /// 选择库位
    /// </summary>
    public interface ISearchWarehouseStockInfo : ISearchWarehousePairInfo
    {
        WarehouseStockInfo WarehouseStockInfo { get; set; }
    }
}
