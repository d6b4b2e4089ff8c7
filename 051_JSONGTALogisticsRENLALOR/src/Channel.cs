/*
 * Plain data holders for a channel's display name, code and owning warehouse id, and for a
 * warehouse's id and name, which Helper uses to label channels.
 */
namespace JSON.GTA.Logistics.RENLALOR
{
    public class Channel
    {
        public Channel(string name, string code, string warehouseId)
        {
            this.Name = name;
            this.Code = code;
            this.WarehouseId = warehouseId;
        }

        public string Name { get; set; }

        public string Code { get; set; }

        /// <summary>
        /// Helper matches this against WarehouseChannel.WarehouseId to add the warehouse name to
        /// the channel name.
        /// </summary>
        public string WarehouseId { get; set; }
    }

    public class WarehouseChannel
    {
        public WarehouseChannel(string warehouseId,string warehouseName)
        {
            this.WarehouseId = warehouseId;
            this.WarehouseName = warehouseName;
        }

        public string WarehouseId { get; set; }

        public string WarehouseName { get; set; }
    }
}
