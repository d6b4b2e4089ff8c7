namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// A chat quick-reply template on the account server, per platform and site.
    /// </summary>
    public class MessageTemp
    {
        public int Id { get; set; }

        public string Message { get; set; }

        public ShopType PlatformType { get; set; }

        public string Site { get; set; }
    }
}
