using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using JSON.GTA;
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.API;
using JSON.GTA.Exceptions;
using JSON.GTA.IM.Model;
using JSON.GTA.IM.SDK;
using JSON.GTA.Utilities;
using Xunit;

namespace Enterprise.Tests.AccountStandIn
{
    /// <summary>
    /// The account and chat server stand-in on 127.0.0.1:18124 as the program's account server (apiUri) for the
    /// test's length; the chat clients are given its address.
    /// </summary>
    internal sealed class StandIn : IDisposable
    {
        public readonly AccountServer.Server Server;

        public StandIn()
        {
            string store = Path.Combine(Path.GetTempPath(), "AccountServer-tests.json");
            File.Delete(store);
            Server = new AccountServer.Server("http://127.0.0.1:18124/", store);
            typeof(WebUtility).GetField("_apiUri", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Server.Address);
        }

        public void Dispose()
        {
            WebUtility.OptimalRoute();
            Server.Dispose();
        }
    }

    public class AccountServerTests
    {
        public AccountServerTests()
        {
            JSON.GTA.AppContext.SetAccount(new JSON.GTA.API.Contract.MemberInfo { Id = 7, Account = "seller", Password = "pw" }, null, new JSON.GTA.Entity.OnlineShop[0]);
        }

        [Fact]
        public void Template_SavedThenReadBackUnderItsType()
        {
            using (new StandIn())
            {
                var client = ApiClient.GetGtaTemplateInfoClient();
                Assert.True(client.Save(new GtaTemplateInfo { Name = "Sizes", ShopType = ShopType.Arise, TemType = TemplateType.TikTokProductBasis, TemContext = "S,M,L" }));

                var saved = client.GetInfos(TemplateType.TikTokProductBasis).Single();
                Assert.Equal("S,M,L", saved.TemContext);
                Assert.Equal(ShopType.Arise, saved.ShopType);
                Assert.Empty(client.GetInfos(TemplateType.AliNationalQuoteTemplate));

                saved.TemContext = "XL";
                Assert.True(client.Update(saved));
                Assert.Equal("XL", client.GetInfos(TemplateType.TikTokProductBasis).Single().TemContext);
                Assert.True(client.Delete(saved.Id));
                Assert.Empty(client.GetInfos(TemplateType.TikTokProductBasis));
            }
        }

        [Fact]
        public void ChatShop_AddedThenListedWithItsId()
        {
            using (var standIn = new StandIn())
            {
                var shops = new ShopClient(standIn.Server.Address.TrimEnd('/'), null, "seller");
                Assert.True(shops.AddShop(new JSON.GTA.IM.Model.ShopInfo { ShopIdentity = "S1", SellerId = "S1", ShopName = "my-Mine", ShopPlatform = PlatformType.Lazada, ShopType = ShopTypeEnum.IM, AccessToken = "at" }));

                var listed = shops.GetShopList(new QueryShopInfo { ShopType = ShopTypeEnum.IM }).Single();
                Assert.Equal("my-Mine", listed.ShopName);
                Assert.Equal("at", listed.AccessToken);
                Assert.True(listed.ShopId > 0);
                Assert.Empty(shops.GetShopList(new QueryShopInfo { PlatformType = PlatformType.Shopee }));
                Assert.Equal(listed.ShopId, shops.QueryShopByShopId("S1", PlatformType.Lazada).ShopId);
            }
        }

        [Fact]
        public void GetPurchase_Refuses()
        {
            using (new StandIn())
            {
                Assert.False(ApiClient.GetShopClient().GetPurchase("S1"));
            }
        }
    }

    /// <summary>
    /// Adding an Arise shop: the member service (the stand-in on 18124) gives a code and the platform page, and
    /// exchanges the code the platform sends back at the platform's token route (Arise:Host, port 18110).
    /// </summary>
    public class ShopAuthorisationTests
    {
        public ShopAuthorisationTests()
        {
            JSON.GTA.AppContext.SetAccount(new JSON.GTA.API.Contract.MemberInfo { Id = 7, Account = "seller", Password = "pw" }, null, new JSON.GTA.Entity.OnlineShop[0]);
        }

        /// <summary>The page given, not authorised yet, then the seller agrees and the platform sends the browser back.</summary>
        private static string AgreeOnThePlatform(StandIn standIn, KeyValuePair<string, string> authorisation)
        {
            Assert.StartsWith("http://127.0.0.1:18110/oauth/authorize?", authorisation.Value);
            string redirect = HttpUtility.ParseQueryString(new Uri(authorisation.Value).Query)["redirect_uri"];
            Assert.StartsWith(standIn.Server.Address, redirect);
            Assert.Throws<AliApiException>(() => SdkAriseLogin.QueryAuthrizeStatus(authorisation.Key));
            using (var browser = new System.Net.WebClient())
                return browser.DownloadString(redirect + "&code=platform-code");
        }

        [Fact]
        public void Authorised_AfterTheCallbackWithTheTokensThePlatformIssued()
        {
            using (var standIn = new StandIn())
            using (var gateway = new LocalServer(18110, "{\"code\":\"0\",\"access_token\":\"at\",\"refresh_token\":\"rt\",\"account\":\"seller@shop\"}"))
            {
                var authorisation = SdkAriseLogin.GetShopAuthrize().Single();

                AgreeOnThePlatform(standIn, authorisation);

                Assert.Equal("/auth/token/create", gateway.Received().Query["method"]);
                Assert.Equal("platform-code", gateway.Received().Form["code"]);
                var account = SdkAriseLogin.QueryAuthrizeStatus(authorisation.Key);
                Assert.Equal("seller@shop", account.Identity);
                Assert.Equal("at", account.AccessToken);
                Assert.Equal("rt", account.RefreshToken);
            }
        }

        [Fact]
        public void NotAuthorised_WhenThePlatformRefusesTheCode()
        {
            using (var standIn = new StandIn())
            using (new LocalServer(18110, "{\"error_response\":{\"code\":\"InvalidCode\",\"msg\":\"code expired\"}}"))
            {
                var authorisation = SdkAriseLogin.GetShopAuthrize().Single();

                Assert.Contains("code expired", AgreeOnThePlatform(standIn, authorisation));

                Assert.Throws<AliApiException>(() => SdkAriseLogin.QueryAuthrizeStatus(authorisation.Key));
            }
        }
    }
}
