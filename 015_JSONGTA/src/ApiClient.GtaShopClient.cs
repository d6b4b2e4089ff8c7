namespace JSON.GTA
{
    public static partial class ApiClient
    {
        public static GtaShopClient GetShopClient() { return new GtaShopClient(); }

        /// <summary>
        /// The account's shops on the account server.
        /// </summary>
        public class GtaShopClient
        {
            public bool UpdateCurrency(string currency, string shopIdentity)
            {
                return Post<bool>("Shop", "UpdateCurrency", new { MemberId = AppContext.AccountId, Currency = currency, ShopIdentity = shopIdentity });
            }

            /// <summary>
            /// Whether the account bought the service for this shop.
            /// </summary>
            public bool GetPurchase(string shopIdentity)
            {
                return Post<bool>("Shop", "GetPurchase", new { MemberId = AppContext.AccountId, ShopIdentity = shopIdentity });
            }
        }
    }
}
