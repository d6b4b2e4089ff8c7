namespace JSON.GTA.Logistics.DHL
{
    /// <summary>
    /// ToString returns Name so a list control can show the channel without a display template.
    /// </summary>
    public class Channel
    {
        public Channel(string name, string code)
        {
            Name = name;
            Code = code;
        }

        public string Name { get; set; }

        public string Code { get; set; }


        public string WarehouseId { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Pairs a warehouse id with its display name; Channel.WarehouseId links a channel to one of
    /// these.
    /// </summary>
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

namespace JSON.GTA.Logistics.DHL
{
    /// <summary>
    /// A tracking request's body, holding the ids; its field's name is in no file, and nothing calls it.
    /// </summary>
    internal class TrackRequest<T>
    {
        public TrackRequest(T ids)
        {
        }
    }
}
