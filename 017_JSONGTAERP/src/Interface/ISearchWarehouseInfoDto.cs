/*
 * Warehouse search contract tied to a single order through a settable OrderId.
 */
namespace JSON.GTA.ERP.Interface
{
    public interface ISearchWarehouseInfoDto : ISearchWarehouseInfo, ISearchWarehousePairInfo
    {
        int OrderId { get; set; }
    }
}
