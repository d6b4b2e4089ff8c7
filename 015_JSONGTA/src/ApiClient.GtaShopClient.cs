using JSON.GTA.Entity;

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
            /// <summary>
            /// The member's shops kept on the server, child shops with their ParentShopId.
            /// </summary>
            public OnlineShop[] GetShops(int memberId)
            {
                return Post<OnlineShop[]>("Shop", "GetShops", new { MemberId = memberId });
            }

            /// <summary>
            /// Keeps a newly added shop (or renews a known one, same ShopType and ShopIdentity) and answers it with its ShopId.
            /// The shop's own settings and child shops are not sent.
            /// </summary>
            public OnlineShop AddShop(OnlineShop shop)
            {
                return Post<OnlineShop>("Shop", "AddShop", new
                {
                    MemberId = AppContext.AccountId,
                    Shop = new
                    {
                        shop.ShopId, shop.ParentShopId, shop.ShopType, shop.ShopIdentity, shop.ShopName, shop.Nickname, shop.ShopSite,
                        shop.StoreType, shop.ShopAccount, shop.AccessToken, shop.RefreshToken, shop.Currency, shop.Authrized
                    }
                });
            }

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
