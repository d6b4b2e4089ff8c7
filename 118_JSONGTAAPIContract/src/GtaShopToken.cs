namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// A shop's tokens as the account server holds them.
    /// </summary>
    public class GtaShopToken
    {
        public long ShopId { get; set; }

        public string ShopAccessToken { get; set; }

        public string ShopRefreshToken { get; set; }
    }
}
