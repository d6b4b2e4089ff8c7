namespace JSON.GTA.Lazada.Entity
{
    /// <summary>
    /// 授权返回的店铺令牌和各站点卖家信息
    /// </summary>
    public class LazadaShopInfo
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public long ExpiresIn { get; set; }
        public long RefreshExpiresIn { get; set; }
        public string Account { get; set; }
        public string AccountPlatform { get; set; }
        public string Country { get; set; }
        public string Code { get; set; }
        public string RequestId { get; set; }
        public CountryUserInfo[] CountryUserInfos { get; set; }

        /// <summary>
        /// 一个站点的卖家
        /// </summary>
        public class CountryUserInfo
        {
            public string Country { get; set; }
            public string UserId { get; set; }
            public string SellerId { get; set; }
            public string ShortCode { get; set; }
        }
    }
}
