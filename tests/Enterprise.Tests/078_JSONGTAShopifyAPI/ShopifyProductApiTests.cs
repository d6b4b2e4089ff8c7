/*
 * Exercises the Shopify product SDK end to end against a LocalServer that answers by request path.
 * The member-service lookup supplies the shop's domain and token, and every other path gets a
 * canned Shopify reply. Each test builds a fresh authorised shop with Shop() and runs one SDK call
 * through ProductAPI.Current. It then checks both the mapped result and the requests the listener
 * recorded.
 */
using System;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Shopify.API;
using JSON.GTA.Shopify.Entity;
using Xunit;

namespace Enterprise.Tests.ShopifyAPI
{
    // ShopifyHost and ShopifyMemberUrl in app.config point the SDK at this listener.
    [Collection("LocalServer")]
    public class ShopifyProductApiTests
    {
        private const int Port = 18113;
        /// <summary>
        /// The member reply carries AccessToken as a JSON string that itself holds JSON, so the SDK
        /// must parse twice to reach DomainUrl and the token "tok-78" checked on the product
        /// request.
        /// </summary>
        private const string Member = "{\"Status\":true,\"Data\":{\"AccessToken\":\"{\\\"DomainUrl\\\":\\\"mug.example\\\",\\\"Token\\\":\\\"tok-78\\\"}\"}}";
        /// <summary>
        /// Two variants at 9.50 and 12.00 with stock 3 and 4 give the expected price range 9.5 to
        /// 12 and stock 7. The image tied to variant 51 must land on that variant, which leaves
        /// only the untied image at product level.
        /// </summary>
        private const string Product = "{\"product\":{\"id\":5,\"title\":\"Mug\",\"body_html\":\"<p>cup</p>\",\"published_at\":\"2024-01-02T03:04:05Z\","
            + "\"options\":[{\"name\":\"Color\",\"values\":[\"Red\",\"Blue\"]}],"
            + "\"variants\":[{\"id\":51,\"title\":\"Red\",\"price\":\"9.50\",\"inventory_quantity\":3,\"weight_unit\":\"kg\",\"inventory_policy\":\"deny\",\"option1\":\"Red\"},"
            + "{\"id\":52,\"title\":\"Blue\",\"price\":\"12.00\",\"inventory_quantity\":4,\"weight_unit\":\"g\",\"inventory_policy\":\"continue\",\"option1\":\"Blue\"}],"
            + "\"images\":[{\"id\":1,\"src\":\"http://img.example/a.jpg\",\"variant_ids\":[]},{\"id\":2,\"src\":\"http://img.example/red.jpg\",\"variant_ids\":[51]}]}}";

        private static OnlineShop Shop()
        {
            return new OnlineShop(1, ShopType.Shopify, "787878") { Authrized = true };
        }

        [Fact]
        public void A_product_is_read_with_its_variants_images_options_and_collection()
        {
            // The collect and custom-collection paths are matched before the fallback, since every
            // unmatched path, the product fetch included, gets the product reply.
            using (var server = new LocalServer(Port, r =>
            {
                if (r.Path == "/Api/Member/SearchAuthrzeInfo") return LocalServer.Json(Member);
                if (r.Path.EndsWith("/collects.json")) return LocalServer.Json("{\"collects\":[{\"product_id\":5,\"collection_id\":900}]}");
                if (r.Path.EndsWith("/custom_collections/900.json")) return LocalServer.Json("{\"custom_collection\":{\"id\":900,\"title\":\"Kitchen\"}}");
                return LocalServer.Json(Product);
            }))
            {
                var product = ProductAPI.Current.GetProudctInfo(5, Shop());

                var get = server.Requests.First(r => r.Path.EndsWith("/products/5.json"));
                Assert.Equal("tok-78", get.Headers["X-Shopify-Access-Token"]);
                Assert.Equal(5, product.ProductId);
                Assert.Equal("Mug", product.Subject);
                Assert.Equal(ShopifyProOnlineStatu.published, product.OnlineStatus);
                Assert.Equal(ProductSpecStatus.Multiple, product.ProudctSpec);
                Assert.Equal(9.5, product.MinPrice);
                Assert.Equal(12, product.MaxPrice);
                Assert.Equal(7, product.Stock);
                Assert.Equal("51,52", product.VariantIds);
                // Only the image whose variant_ids is empty stays in the product's own image list.
                Assert.Equal(new[] { "http://img.example/a.jpg" }, product.Images.Select(i => i.ImageUrl));
                Assert.Equal("http://img.example/red.jpg", product.Variants[0].Image.ImageUrl);
                Assert.Equal(ShopifyInventoryPolicy.Continue, product.Variants[1].InventoryPolicy);
                Assert.Equal(ShopifyWeightUnit.g, product.Variants[1].WeightUnit);
                // The option's two values are joined with a comma into a single entry.
                Assert.Equal("Red,Blue", product.VariantOptions.Single().OptionValue);
                Assert.Equal(900, product.CollectId);
                Assert.Equal("Kitchen", product.CollectName);
            }
        }

        [Fact]
        public void A_new_product_sends_its_local_main_image_with_the_product_and_uploads_nothing_before()
        {
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "shopify-78-main.jpg");
            System.IO.File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            using (var server = new LocalServer(Port, r => LocalServer.Json(r.Path == "/Api/Member/SearchAuthrzeInfo" ? Member
                : "{\"product\":{\"id\":5,\"images\":[{\"id\":1,\"src\":\"http://img.example/a.jpg\"}],\"variants\":[]}}")))
            {
                var id = ProductAPI.Current.CreateProduct(new ShopifyProduct { Subject = "Mug", Images = new[] { new ShopifyImage(file) } }, Shop());

                Assert.Equal(5, id);
                // Single proves that the product POST is the only request besides the member
                // lookup, so the local file is not uploaded separately beforehand.
                var create = server.Requests.Single(r => r.Path != "/Api/Member/SearchAuthrzeInfo");
                Assert.EndsWith("/products.json", create.Path);
                // The attachment must be the three bytes written to the file earlier,
                // Base64-encoded into the product body.
                Assert.Equal("AQID", (string)Newtonsoft.Json.Linq.JObject.Parse(create.Body)["product"]["images"][0]["attachment"]);
            }
        }

        [Fact]
        public void An_errors_answer_and_an_unauthorised_shop_stop_the_call()
        {
            using (var server = new LocalServer(Port, r =>
                r.Path == "/Api/Member/SearchAuthrzeInfo" ? LocalServer.Json(Member) : LocalServer.Json("{\"errors\":\"Not Found\"}", 404)))
            {
                // A 404 whose body holds an errors field surfaces as an Exception carrying that
                // text.
                Assert.Equal("Not Found", Assert.Throws<Exception>(() => ProductAPI.Current.GetProudctInfo(6, Shop())).Message);

                // Taking the count before the unauthorised call lets the last assert show that the
                // call is refused before any request goes out, the member lookup included.
                var count = server.Requests.Count;
                var shop = Shop();
                shop.Authrized = false;
                // the shop's own "authorisation expired" message, before any request
                Assert.Equal("店铺授权已失效，请重新授权", Assert.Throws<Exception>(() => ProductAPI.Current.GetProudctInfo(6, shop)).Message);
                Assert.Equal(count, server.Requests.Count);
            }
        }
    }
}
