/*
 * Pairs a warehouse id with its display name; both come from the constructor and stay writable.
 */
namespace JSON.GTA.Logistics.VALNERIA
{
    public class WarehouseChannel
    {
        public WarehouseChannel(string warehouseId, string warehouseName) 
        {
            WarehouseId = warehouseId;
            WarehouseName = warehouseName;
        }

        public string WarehouseId { get; set; }
        public string WarehouseName { get; set; }
    }
}
