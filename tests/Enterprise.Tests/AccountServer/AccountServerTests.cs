using System;
using System.IO;
using System.Linq;
using System.Reflection;

using JSON.GTA;
using JSON.GTA.API.Contract;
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
}
