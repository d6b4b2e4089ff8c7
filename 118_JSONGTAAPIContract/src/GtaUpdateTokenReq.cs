namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// Renewed tokens of a shop, sent to the account server.
    /// </summary>
    public class GtaUpdateTokenReq
    {
        public long ShopId { get; set; }

        public string AccessToken { get; set; }

        public string RefreshToken { get; set; }

        public TokenUpdateType UpdateType { get; set; }
    }
}
