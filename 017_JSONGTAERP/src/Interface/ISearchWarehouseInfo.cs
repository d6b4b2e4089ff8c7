/*
 * Warehouse lookup keys plus a settable block of extended warehouse details.
 */
using JSON.GTA.ERP.Entity;


namespace JSON.GTA.ERP.Interface
{
    public interface ISearchWarehouseInfo : ISearchWarehousePairInfo
    {
        OrderDetailNew_WarehouseExtendedInfoDto WarehouseExtendedInfos { get; set; }
    }
}
