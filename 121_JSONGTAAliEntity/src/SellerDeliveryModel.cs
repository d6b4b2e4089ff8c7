namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A package the seller sends, with how it is sent.
    /// </summary>
    public class SellerDeliveryModel
    {
        public OrderPacketInfo OrderPacket { get; set; }

        public string SendType { get; set; }
    }
}
