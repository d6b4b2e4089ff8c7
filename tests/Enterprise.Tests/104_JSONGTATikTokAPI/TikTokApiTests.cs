/*
 * Checks the TikTok product and category API classes against a local listener on port 18115. The
 * listener records each request and answers with canned JSON, either one fixed answer or one
 * chosen by request path. The tests cover syncing products (a search, then one detail request per
 * listed product), posting a new product, handling a refused or empty access token, and reading
 * categories and brands into the shop's types. The Collection attribute places this class in the
 * same xUnit collection as TikTokPlatformTests, so the two never use the shared port at the same
 * time.
 */
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using JSON.GTA.TikTok.API;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.TikTok.Entity.Enum;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.TikTokApi
{
    // TikTok:Host in app.config points the SDK (part 115) at this listener.
    [Collection("LocalServer")]
    public class TikTokApiTests
    {
        private const int Port = 18115;

        /// <summary>
        /// The shop only needs an access token and the authorised flag. Passing "" gives the
        /// empty-token case.
        /// </summary>
        private static OnlineShop Shop(string token = "at-1")
        {
            return new OnlineShop { ShopId = 104, ShopIdentity = "s-104", AccessToken = token, Authrized = true, ShopType = ShopType.Shopee };
        }

        /// <summary>
        /// The answer has two category levels with only 601 a leaf, a warranty id, a package weight
        /// given as a string, and two SKUs whose sales attributes share id 100 with different
        /// values. The sync test reads each of these back.
        /// </summary>
        private const string Detail = @"{""code"":0,""data"":{""product_id"":""p1"",""product_status"":4,""product_name"":""Mug 350ml"",
            ""category_list"":[{""id"":""600"",""is_leaf"":false},{""id"":""601"",""is_leaf"":true}],""brand"":{""id"":""b7"",""name"":""Acme""},
            ""images"":[{""id"":""img-1"",""url_list"":[""http://img/1.jpg""],""height"":800,""width"":800}],
            ""warranty_period"":{""warranty_id"":12},""package_weight"":""1.5"",""is_cod_open"":true,
            ""skus"":[{""id"":""k1"",""seller_sku"":""A1"",""price"":{""currency"":""USD"",""original_price"":""12.5""},""stock_infos"":[{""warehouse_id"":""w1"",""available_stock"":3}],
                       ""sales_attributes"":[{""id"":""100"",""name"":""Color"",""value_id"":""1"",""value_name"":""Red""}]},
                      {""id"":""k2"",""seller_sku"":""B2"",""price"":{""currency"":""USD"",""original_price"":""8""},""stock_infos"":[{""warehouse_id"":""w1"",""available_stock"":4}],
                       ""sales_attributes"":[{""id"":""100"",""name"":""Color"",""value_id"":""2"",""value_name"":""Blue""}]}]}}";

        [Fact]
        public void Product_sync_reads_the_list_then_each_detail_into_a_product()
        {
            // The search path gets the list answer; every other path, here the detail request,
            // gets Detail.
            using (var server = new LocalServer(Port, r => r.Path == "/api/products/search"
                ? LocalServer.Json(@"{""code"":0,""data"":{""total"":1,""products"":[{""id"":""p1"",""name"":""Mug"",""status"":4}]}}")
                : LocalServer.Json(Detail)))
            {
                // Page 1 with size 20 and the remaining filters null; Live is expected to go out
                // as search_status 4 in the JSON body.
                var products = new ProductApi(Shop()).GetProductList(1, 20, TikTokOnlineStatus.Live, null, null, null, null, null, out long total, null);

                Assert.Equal(1, total);
                Assert.Equal(4, (int)JObject.Parse(server.Requests[0].Body)["search_status"]);
                var detail = server.Requests[1];
                // The detail is fetched by a second request that carries the listed product's id
                // in its query string.
                Assert.Equal("/api/products/details", detail.Path);
                Assert.Equal("p1", detail.Query["product_id"]);
                var p = products.Single();
                Assert.Equal("p1", p.OnlineId);
                // The subject comes from the detail ("Mug 350ml"), not from the list's shorter
                // "Mug".
                Assert.Equal("Mug 350ml", p.Subject);
                // Of the two categories in the path, the leaf 601 becomes the product's category.
                Assert.Equal("601", p.Categoryid);
                Assert.Equal(TikTokOnlineStatus.Live, p.OnlineStatus);
                // warranty_id 12 is expected to map to TwelveMonths.
                Assert.Equal(TikTokWarrantyPeriodEnum.TwelveMonths, p.Warrantyperiod);
                Assert.Equal("http://img/1.jpg", p.Images.Single().ImgUrl);
                // The string prices "12.5" and "8" are parsed into decimals, in SKU order.
                Assert.Equal(new[] { 12.5m, 8m }, p.SkuInfo.Select(s => s.OriginalPrice));
                // The two SKUs' Color attributes share id 100, so they merge into one variant
                // holding both values in SKU order.
                Assert.Equal(new[] { "Red", "Blue" }, p.SkuVariantInfo.Single().Values.Select(v => v.ValueName));
            }
        }

        [Fact]
        public void A_new_product_is_posted_with_its_skus_stocked_in_the_products_warehouse()
        {
            // A single fixed answer hands back the new product id p9.
            using (var server = new LocalServer(Port, @"{""code"":0,""data"":{""product_id"":""p9""}}"))
            {
                var product = new TikTokProductInfo
                {
                    Subject = "Mug", Categoryid = "601", WarehouseId = "w9", HasIdentityCode = true,
                    Images = new[] { new TikTokImageInfo { Id = "img-1" } },
                    Attributes = new[] { new TikTokAttribute { Id = "a1", Values = new[] { new TikTokAttributesValue { Id = "-1", Name = "Glass" } } } },
                    Warrantyperiod = TikTokWarrantyPeriodEnum.NO_WARRANTY,
                    SkuInfo = new[] { new TikTokProductSku { SellerSku = "A1", OriginalPrice = 12.5m, StockInfo = new[] { new TikTokStockInfo { WarehouseId = "w1", AvailableStock = 3 } },
                        SalesAttributes = new[] { new TikTokSaleAttribute { Id = "100", Name = "Color", ValueName = "Red" } } } },
                };

                Assert.Equal("p9", new ProductApi(Shop()).CreateProduct(product));

                var post = server.Received();
                Assert.Equal("POST", post.Method);
                Assert.Equal("/api/products", post.Path);
                var body = JObject.Parse(post.Body);
                Assert.Equal("Mug", (string)body["product_name"]);
                Assert.Equal("img-1", (string)body["images"][0]["id"]);
                // The attribute value with id "-1" is sent without a value_id, leaving only its
                // name.
                Assert.Null((string)body["product_attributes"][0]["attribute_values"][0]["value_id"]);
                // NO_WARRANTY is expected to be sent as 22.
                Assert.Equal(22, (int)body["warranty_period"]);
                // With HasIdentityCode true, the exemption field may be left out or sent as null;
                // either passes.
                Assert.True(body["exemption_of_identifier_code"] == null || body["exemption_of_identifier_code"].Type == JTokenType.Null);
                var sku = body["skus"][0];
                Assert.Equal("A1", (string)sku["seller_sku"]);
                // The SKU's own stock names warehouse w1, but the posted stock uses the product's
                // WarehouseId, w9.
                Assert.Equal("w9", (string)sku["stock_infos"][0]["warehouse_id"]);
                // A sales attribute with a name but no value id goes out as custom_value.
                Assert.Equal("Red", (string)sku["sales_attributes"][0]["custom_value"]);
            }
        }

        [Fact]
        public void A_refused_or_missing_token_ends_in_unauthorized_when_the_host_does_not_log_in()
        {
            // Every request gets this answer with code 105002.
            using (var server = new LocalServer(Port, @"{""code"":105002,""message"":""access token is invalid""}"))
            {
                var shop = Shop();
                // The refused token is expected to raise UnauthorizedException.
                Assert.Throws<UnauthorizedException>(() => new ProductApi(shop).DeleteProduct(new[] { "p1" }));
                // The refusal also clears the shop's Authrized flag.
                Assert.False(shop.Authrized);
                // A single recorded request shows the refusal is not retried.
                Assert.Single(server.Requests);

                // With an empty token the call throws before sending anything, so the count stays
                // at one.
                Assert.Throws<UnauthorizedException>(() => new ProductApi(Shop("")).DeleteProduct(new[] { "p1" }));
                Assert.Single(server.Requests);
            }
        }

        [Fact]
        public void Categories_and_a_categorys_brands_are_read_into_the_shops_category_types()
        {
            // Requests to the categories path get a two-level list; any other path, here the brand
            // request, gets the brand list.
            using (var server = new LocalServer(Port, r => r.Path == "/api/products/categories"
                ? LocalServer.Json(@"{""code"":0,""data"":{""category_list"":[{""id"":""600"",""parent_id"":""0"",""local_display_name"":""Home"",""is_leaf"":false},{""id"":""601"",""parent_id"":""600"",""local_display_name"":""Mugs"",""is_leaf"":true}]}}")
                : LocalServer.Json(@"{""code"":0,""data"":{""brand_list"":[{""id"":""b7"",""name"":""Acme"",""authorized_status"":2}]}}")))
            {
                var api = new CategoryApi(Shop());
                var categories = api.GetCategories();
                // Categories come back as a flat list in answer order, each keeping its parent id,
                // rather than as a tree.
                Assert.Equal(new[] { "Home", "Mugs" }, categories.Select(c => c.DisplayName));
                Assert.True(categories[1].IsLeaf);
                Assert.Equal("600", categories[1].ParentId);

                var brand = api.GetBrands("601").Single();
                // The category id travels in the brand request's query string.
                Assert.Equal("601", server.Requests[1].Query["category_id"]);
                Assert.Equal("Acme", brand.Name);
                // authorized_status 2 is expected to map to Authorized.
                Assert.Equal(TikTokBrandAuthStatus.Authorized, brand.AuthStatus);
            }
        }
    }
}
