/*
 * Runs a TikTok shop's authorisation steps against a local listener. The seller's code is
 * exchanged for tokens, the access token then lists the authorised shops, and a refused code
 * becomes an exception whose message carries the platform's code and text.
 */
using System.Linq;
using JSON.GTA.TikTok.API;
using Xunit;

namespace Enterprise.Tests.TikTok
{
    /// <summary>
    /// A TikTok shop's authorisation as the plug-in's controller runs it (the controller names WPF types, so its
    /// steps are taken here): the code the seller brought back is exchanged on TikTok (TikTok:Host, 18115).
    /// </summary>
    [Collection("LocalServer")]
    public class TikTokPlatformTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this signed-in account, with an empty shop
        /// list, is set again before every test.
        /// </summary>
        public TikTokPlatformTests()
        {
            JSON.GTA.AppContext.SetAccount(new JSON.GTA.API.Contract.MemberInfo { Id = 7, Account = "seller", Password = "pw" }, null, new JSON.GTA.Entity.OnlineShop[0]);
        }

        [Fact]
        public void A_shops_code_is_exchanged_for_the_token_and_shop_and_a_refused_code_says_why()
        {
            // One listener serves both calls and routes by path: token requests get the token
            // answer, and everything else gets the shop list.
            using (var tiktok = new LocalServer(18115, r => r.Path.StartsWith("/api/token")
                ? LocalServer.Json("{\"code\":0,\"data\":{\"access_token\":\"at-1\",\"refresh_token\":\"rt-1\",\"access_token_expire_in\":1700000000,\"seller_name\":\"Kettles\"}}")
                : LocalServer.Json("{\"code\":0,\"data\":{\"shop_list\":[{\"shop_id\":\"7001\",\"shop_name\":\"Kettles\",\"region\":\"MY\"}]}}")))
            {
                var token = ShopApi.GetToken("AUTH-1");
                // The auth code travels in the request body, not the query string.
                Assert.Contains("auth_code=AUTH-1", tiktok.Requests[0].Body);
                Assert.Equal(("at-1", "rt-1", "Kettles"), (token.AccessToken, token.RefreshToken, token.SellerName));
                var shop = ShopApi.GetAuthorizedShop(token.AccessToken).Single();
                Assert.Equal(("7001", "MY"), (shop.ShopId, shop.Region));
            }
            // The first listener has been disposed by now, so this one can open on the same port.
            using (new LocalServer(18115, r => LocalServer.Json("{\"code\":36004004,\"message\":\"auth code is invalid\"}")))
            {
                // The message joins "TikTok:", the numeric code, a full-width colon and the
                // platform's message.
                Assert.Equal("TikTok:36004004：auth code is invalid", Assert.Throws<System.Exception>(() => ShopApi.GetToken("AUTH-1")).Message);
            }
        }
    }
}
