namespace JSON.GTA.TikTok.Entity
{
    /// <summary>
    /// A shop the seller authorised.
    /// </summary>
    public class TikTokShopInfo
    {
        public string ShopId { get; set; }

        public string ShopName { get; set; }

        public string Region { get; set; }

        public int Type { get; set; }
    }
}
