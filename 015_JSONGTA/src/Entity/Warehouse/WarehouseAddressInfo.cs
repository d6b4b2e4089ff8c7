/*
 * Groups pickup, sender and refund address lists with an error text for one lookup result.
 */
namespace JSON.GTA.Entity.Warehouse
{
    public class WarehouseAddressInfo
    {
        public Address[] PickUpAddress { get; set; }

        public Address[] SenderAddreaa { get; set; }

        public Address[] RefundAddress { get; set; }

        public string Error { get; set; }
    }
}
