namespace MS.Shopify.Sdk.DAL
{
    /// <summary>
    /// Holds an access token and the shop domain used to build request URLs.
    /// </summary>
    public class ShopifyShopDAL
    {
        /// <summary>
        /// Token
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// 店铺域名
        /// </summary>
        public string DomainUrl { get; set; }

    }
}
