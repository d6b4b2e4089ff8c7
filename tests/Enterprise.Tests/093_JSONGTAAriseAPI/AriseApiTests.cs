/*
 * Runs the Arise product, category, shop-list and login code through IopGateway. The gateway
 * answers the Miravia SDK's calls with the given JSON replies in turn and records each call's
 * parameters. The tests check how replies map onto Arise entities and that a shop built from the
 * channel list carries its site and channel into later calls. They also check that a category tree
 * rebuilt after failed calls lists each category once, and that login verification refuses a shop
 * without a token and records its id.
 */
using System;
using System.Linq;
using Enterprise.Tests.Iop;
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.API;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Entity;
using Xunit;

namespace Enterprise.Tests.Arise
{
    /// <summary>The Arise API layer through the Miravia SDK against a local gateway (Miravia:Host, port 18112).</summary>
    public class AriseApiTests
    {
        private const int Port = 18112;

        [Fact]
        public void GetProductInfo_MapsTheShopsProduct()
        {
            var shop = new OnlineShop(9301, ShopType.Arise, "31") { AccessToken = "tok-a" };
            var reply = "{\"code\":\"0\",\"product\":{\"product_id\":77,\"subject_list\":[{\"locale\":\"es_ES\",\"value\":\"Juguete\"}]," +
                        "\"multimedia\":{\"market_image_list\":[{\"image_type\":2,\"url\":\"http://img.test/sq.jpg\"}]}}}";
            using (var gateway = new IopGateway(Port, reply))
            {
                var product = ProductAPI.EnsureInstance(shop).GetProductInfo(77);

                var call = Assert.Single(gateway.Calls);
                // The shop's access token is sent as the session parameter.
                Assert.Equal("tok-a", call.Parameters["session"]);
                Assert.Equal("Juguete", product.SubjectList[0].Subject);
                // The locale text es_ES maps to LocaleType.es_ES, and image_type 2 maps to
                // MarketImageType.square.
                Assert.Equal(LocaleType.es_ES, product.SubjectList[0].Locale);
                Assert.Equal("http://img.test/sq.jpg", product.MarketImageList[0].Url);
                Assert.Equal(MarketImageType.square, product.MarketImageList[0].ImageType);
            }
        }

        [Fact]
        public void ASpanishShopFromTheChannelList_KeepsItsSite_AndItsCallsCarryItsChannel()
        {
            using (var gateway = new IopGateway(Port, "{\"code\":\"0\",\"success\":true,\"seller_relation_list\":[{\"channel\":\"ARISE_ES\",\"channel_seller_id\":31,\"channel_shop_name\":\"Tienda\"}]}",
                "{\"code\":\"0\",\"product\":{\"product_id\":77}}"))
            {
                // The first reply is the shop list: channel ARISE_ES gives site ES, and the
                // channel shop name becomes the shop's ToString text.
                var shop = ApiHelper.GetShops("tok-es").Single();
                shop.ShopId = 9303;
                ProductAPI.EnsureInstance(shop).GetProductInfo(77);

                Assert.Equal(ShopSite.ES, shop.ShopSite);
                Assert.Equal("Tienda", shop.ToString());
                // Calls[1] is the product call, and it carries the channel of the shop it was made
                // for.
                Assert.Equal("ARISE_ES", gateway.Calls[1].Parameters["channel"]);
            }
        }

        [Fact]
        public void CategoryTree_ALevelAskedAgainAfterAFailedChildLevel_ListsEachCategoryOnce()
        {
            var shop = new OnlineShop(9304, ShopType.Arise, "34") { AccessToken = "tok-c" };
            const string top = "{\"code\":\"0\",\"children_category_list\":[{\"category_id\":1,\"category_name\":\"Toys\",\"leaf\":false,\"level\":1}]}";
            const string toys = "{\"code\":\"0\",\"children_category_list\":[{\"category_id\":2,\"category_name\":\"Dolls\",\"leaf\":true,\"level\":2},{\"category_id\":3,\"category_name\":\"Cars\",\"leaf\":false,\"level\":2}]}";
            const string busy = "{\"code\":\"ServiceUnavailable\",\"message\":\"busy\"}";
            const string cars = "{\"code\":\"0\",\"children_category_list\":[{\"category_id\":4,\"category_name\":\"Trucks\",\"leaf\":true,\"level\":3}]}";
            // the cars level fails all four of its calls, so the toys level is asked again
            using (new IopGateway(Port, top, toys, busy, busy, busy, busy, toys, cars))
            {
                // Names are sorted because the retry changes the fetch order. The check is that
                // Dolls and Cars, whose level is fetched twice, still appear once each.
                var names = ProductCategoryAPI.EnsureInstance(shop).GetCategoryTree().Select(c => c.CategoryName).OrderBy(n => n).ToArray();

                Assert.Equal(new[] { "Cars", "Dolls", "Toys", "Trucks" }, names);
            }
        }

        [Fact]
        public void LoginVerify_RefusesAShopWithoutTokenWhenNoLoginAnswers()
        {
            var shop = new OnlineShop(9302, ShopType.Arise, "32");
            // A shop with no access token, and no login answer available, makes verification throw
            // with the message the SDK words for it.
            var ex = Assert.Throws<Exception>(() => SdkAriseLogin.LoginVerify(shop));
            Assert.Contains("网店末登录", ex.Message);
            // The refused shop's id is kept in LoginVerifyOnlineShops.
            Assert.Contains(9302L, SdkAriseLogin.LoginVerifyOnlineShops);
        }
    }
}
