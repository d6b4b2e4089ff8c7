/*
 * Calls the Lazada API layer against local servers and checks both the request it sends and how it
 * reads the reply. Every test uses a Malaysian Lazada shop with a fixed access token, so the
 * access_token query value can be matched. Lazada answers on port 18087; the failure test also
 * starts a server on 18015 that answers every request with an empty array. Using blocks stop each
 * server when its test ends.
 */
using System;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.API;
using JSON.GTA.Lazada.Entity;
using Xunit;

namespace Enterprise.Tests.LazadaAPI
{
    /// <summary>
    /// The Lazada API layer calls Lazada through Ms.Lazada, whose host app.config points at a local server.
    /// </summary>
    public class LazadaApiTests
    {
        private static OnlineShop Shop(long id)
        {
            // The shop identity is "MY_100" followed by the id, so Shop(2) gives "MY_1002".
            return new OnlineShop(id, ShopType.Lazada, "MY_100" + id) { AccessToken = "tok", ShopSite = ShopSite.MY };
        }

        [Fact]
        public void GetProductItem_ReadsProductAndSkus()
        {
            const string json = "{\"code\":\"0\",\"data\":{\"item_id\":555,\"primary_category\":42,\"status\":\"Active\",\"updated_time\":\"0\"," +
                "\"attributes\":{\"name\":\"Lamp\",\"brand\":\"No Brand\",\"description\":\"<p>desk</p>\",\"color_family\":\"Red,Blue\"}," +
                "\"images\":[\"https://img/1.jpg\"]," +
                "\"skus\":[{\"SellerSku\":\"L-1\",\"SkuId\":9,\"price\":12.5,\"special_price\":0,\"quantity\":3,\"Status\":\"active\",\"package_weight\":0.4,\"Images\":[\"https://img/s.jpg\"]}]}}";
            using (var server = new LocalServer(18087, json))
            {
                // Asks for item 555 with seller SKU L-1, and the reply's code "0" lets it be read
                // as a product.
                var product = new ProductAPI().GetProductItem(Shop(1), 555, "L-1");

                var request = server.Received();
                Assert.Equal("/rest/product/item/get", request.Path);
                // The item id and the shop's token both go in the query string.
                Assert.Equal("555", request.Query["item_id"]);
                Assert.Equal("tok", request.Query["access_token"]);
                Assert.Equal(555, product.ProductId);
                Assert.Equal(42, product.CategoryId);
                Assert.Equal("Lamp", product.Subject);
                Assert.Equal(ProductOnlineStatus.Active, product.ProductStatus);
                Assert.Equal("https://img/1.jpg", product.Image);
                // A comma list in color_family becomes one attribute per value, Red and then Blue.
                Assert.Equal(new[] { "Red", "Blue" }, Array.ConvertAll(Array.FindAll(product.LazadaAttributes, a => a.AttrName == "color_family"), a => a.AttrValue));
                var sku = Assert.Single(product.SkuPrices);
                Assert.Equal("L-1", sku.SellerSku);
                Assert.Equal(12.5, sku.Price);
                // A special_price of 0 is read as no special price at all, not as zero.
                Assert.Null(sku.SpecialPrice);
                // A SKU status of "active" is read as true.
                Assert.True(sku.Status);
                Assert.Equal("https://img/s.jpg", sku.ImageUrls[0].ImageUri);
            }
        }

        [Fact]
        public void CheckToken_WithAValidAccessToken_AsksForTheSellerWithThatToken()
        {
            using (var server = new LocalServer(18087, "{\"code\":\"0\",\"data\":{\"name_company\":\"Lamp Co\"}}"))
            {
                // A seller reply with code "0" counts as a working token, so the check returns
                // true.
                Assert.True(new LoginAPI().CheckTokenIsExpiration(Shop(3)));

                var request = server.Received();
                Assert.Equal("/rest/seller/get", request.Path);
                Assert.Equal("tok", request.Query["access_token"]);
            }
        }

        [Fact]
        public void CreateGlobalProduct_RefusedWithAPlainTextDetail_ReportsThatDetail()
        {
            // Code 201 with a detail array of plain strings; the thrown error's message must carry
            // that text.
            const string json = "{\"code\":\"201\",\"message\":\"Failed\",\"detail\":[\"Brand is required\"]}";
            JSON.GTA.Utilities.WebUtility.OptimalRoute();
            // LocalServer.Json wraps "[]" as the reply to every request this server gets.
            using (new LocalServer(18015, r => LocalServer.Json("[]")))
            using (new LocalServer(18087, json))
            {
                var error = Assert.ThrowsAny<Exception>(() => new ProductAPI().CreateGlobalProduct(Shop(2), new LazadaProduct { Subject = "Lamp" }));

                Assert.Contains("Brand is required", error.Message);
            }
        }
    }
}
