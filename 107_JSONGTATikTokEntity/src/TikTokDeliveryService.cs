namespace JSON.GTA.TikTok.Entity
{
    /// <summary>
    /// A delivery option of the shop.
    /// </summary>
    public class TikTokDeliveryService
    {
        public string DeliveryServiceId { get; set; }

        public string DeliveryOptionName { get; set; }

        public bool DeliveryServiceStatus { get; set; }
    }
}
