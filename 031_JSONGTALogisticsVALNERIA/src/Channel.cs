/*
 * Holds one logistics channel's name, code and warehouse id, all set together by the constructor
 * and writable afterwards.
 */
namespace JSON.GTA.Logistics.VALNERIA
{
    public class Channel
    {
        public Channel(string name, string code, string warehouseId) 
        {
            Name = name;
            Code = code;
            WarehouseId = warehouseId;
        }

        public string Name { get; set; }

        public string Code { get; set; }

        public string WarehouseId { get; set; }
    }
}
