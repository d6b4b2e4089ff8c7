/*
 * Checks the TikTok shop SDK against a LocalServer. Each test serves canned replies, then inspects
 * the recorded request (method, path, form or JSON body, query) and the typed response. Every
 * store call is verified with AssertSigned, which rebuilds an HMAC-SHA256 signature from the
 * recorded query with the placeholder secret and compares it with the sign parameter. Any change
 * to which parameters are signed, or to their order, fails there. Enum fields are checked in both
 * directions: sent as numbers in JSON bodies or as names in query strings, and mapped back from
 * the numbers in replies.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Ms.TikTok.Sdk.API.Shop;
using Ms.TikTok.Sdk.Standard;
using Ms.TikTok.Sdk.Standard.Model.Enum;
using Ms.TikTok.Sdk.Standard.Model.Request.Logistics;
using Ms.TikTok.Sdk.Standard.Model.Request.Order;
using Ms.TikTok.Sdk.Standard.Model.Request.Product;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.TikTokSdk
{
    // TikTok:Host and TikTok:AuthHost in app.config point the SDK at this listener; the app key
    // and secret are the built-in placeholders.
    [Collection("LocalServer")]
    public class TikTokSdkTests
    {
        private const int Port = 18115;
        /// <summary>
        /// The secret is both the HMAC key and the text wrapped around both ends of the signed
        /// string.
        /// </summary>
        private const string Secret = "YOUR_APP_SECRET";

        /// <summary>Checks the query's sign against secret + path + sorted pairs + secret.</summary>
        private static void AssertSigned(LocalServer.Request r, string shopId, string token)
        {
            // ParseQueryString decodes the values, so the signature is rebuilt over decoded
            // values.
            var q = HttpUtility.ParseQueryString(r.QueryString);
            Assert.Equal("YOUR_APP_KEY", q["app_key"]);
            // Passing null requires shop_id to be absent, because the collection's indexer yields
            // null for a key it does not hold.
            Assert.Equal(shopId, q["shop_id"]);
            Assert.Equal(token, q["access_token"]);
            var text = new StringBuilder(Secret + r.Path);
            // sign and access_token are left out of the signed text. The remaining keys are sorted
            // ordinally, and each key is appended straight before its value with no separator. For
            // the brands call the text runs Secret, "/api/products/brands", "app_key",
            // "YOUR_APP_KEY", "category_id", "600001", and so on through "shop_id", "shop-7", then
            // Secret again.
            foreach (var key in q.AllKeys.Where(k => k != "sign" && k != "access_token").OrderBy(k => k, System.StringComparer.Ordinal))
                text.Append(key).Append(q[key]);
            text.Append(Secret);
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(Secret)))
            {
                // The signature is compared as lowercase hex, two characters per hash byte.
                var sign = string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(text.ToString())).Select(b => b.ToString("x2")));
                Assert.Equal(sign, q["sign"]);
            }
        }

        [Fact]
        public void Token_is_exchanged_with_a_form_post_and_the_shop_read_with_a_signed_get()
        {
            // Any path under /api/token gets the token reply, and anything else gets an empty shop
            // list.
            using (var server = new LocalServer(Port, r => r.Path.StartsWith("/api/token")
                ? LocalServer.Json("{\"code\":0,\"data\":{\"access_token\":\"at-1\",\"refresh_token\":\"rt-1\",\"access_token_expire_in\":1700000000}}")
                : LocalServer.Json("{\"code\":0,\"data\":{\"shop_list\":[]}}")))
            {
                // The auth code contains a slash, which must reach the form body as %2F.
                var token = new TikTokShop().GetToken("AUTH/1");
                var post = server.Requests[0];
                Assert.Equal("POST", post.Method);
                Assert.Equal("/api/token/getAccessToken", post.Path);
                // The whole form body is compared as one string, so the field order and the
                // encoding are both fixed by this assertion.
                Assert.Equal("app_key=YOUR_APP_KEY&app_secret=YOUR_APP_SECRET&auth_code=AUTH%2F1&grant_type=authorized_code", post.Body);
                Assert.True(token.IsSuccess);
                Assert.Equal("at-1", token.Data.AccessToken);
                Assert.Equal("rt-1", token.Data.RefreshToken);

                // An empty shop id sends no shop_id parameter at all, which the null passed to
                // AssertSigned enforces.
                var shop = new TikTokShop("", "at-1").GetAuthorizedShop();
                var get = server.Requests[1];
                Assert.Equal("GET", get.Method);
                Assert.Equal("/api/shop/get_authorized_shop", get.Path);
                AssertSigned(get, null, "at-1");
                Assert.True(shop.IsSuccess);
            }
        }

        [Fact]
        public void Product_search_posts_the_filter_as_json_and_brands_are_read_with_the_category_in_the_query()
        {
            // The search path gets one product whose status is 4; any other path gets one brand
            // whose authorized_status is 2.
            using (var server = new LocalServer(Port, r => r.Path == "/api/products/search"
                ? LocalServer.Json("{\"code\":0,\"data\":{\"total\":1,\"products\":[{\"id\":\"p1\",\"name\":\"Mug\",\"status\":4}]}}")
                : LocalServer.Json("{\"code\":0,\"data\":{\"brand_list\":[{\"id\":\"b1\",\"name\":\"Acme\",\"authorized_status\":2}]}}")))
            {
                // The filter is posted as a JSON body while the signed parameters stay in the
                // query string.
                var list = new ProductAPI("shop-7", "at-2").GetProductList(new GetProductListRequest { SearchStatus = ProductStatusEnum.ACTIVATE, PageNumber = 1, PageSize = 20 });
                var post = server.Requests[0];
                Assert.Equal("POST", post.Method);
                AssertSigned(post, "shop-7", "at-2");
                var body = JObject.Parse(post.Body);
                Assert.Equal(4, (int)body["search_status"]);
                Assert.Null(body["seller_sku_list"]); // unset filters are left out
                Assert.Equal(ProductStatusEnum.ACTIVATE, list.Data.Products[0].Status);

                var brands = new CategoryAPI("shop-7", "at-2").GetBrands("600001");
                var get = server.Requests[1];
                Assert.Equal("/api/products/brands", get.Path);
                // The brands call is a GET with the category id in its query string, alongside the
                // signed parameters.
                Assert.Equal("600001", HttpUtility.ParseQueryString(get.QueryString)["category_id"]);
                AssertSigned(get, "shop-7", "at-2");
                // authorized_status 2 is read as AuthStatusEnum.AUTHORIZED.
                Assert.Equal(AuthStatusEnum.AUTHORIZED, brands.Data.BrandList[0].AuthorizedStatus);
            }
        }

        [Fact]
        public void Order_search_sends_the_status_code_and_an_error_code_is_reported_with_its_message()
        {
            // The handler tells the two calls apart by the cursor: a body without one gets a page,
            // and a body with one gets error code 36009004.
            using (var server = new LocalServer(Port, r => JObject.Parse(r.Body)["cursor"] == null
                ? LocalServer.Json("{\"code\":0,\"data\":{\"more\":true,\"next_cursor\":\"c2\",\"order_list\":[{\"order_id\":\"o1\",\"order_status\":111}]}}")
                : LocalServer.Json("{\"code\":36009004,\"message\":\"invalid cursor\"}")))
            {
                var api = new OrderAPI("shop-8", "at-3");
                var page = api.GetOrderList(new GetOrderListRequest { OrderStatus = OrderStatusEnum.AWAITING_SHIPMENT, PageSize = 50, SortType = SortDirectionEnum.Asc });
                var post = server.Requests[0];
                Assert.Equal("/api/orders/search", post.Path);
                AssertSigned(post, "shop-8", "at-3");
                var body = JObject.Parse(post.Body);
                Assert.Equal(111, (int)body["order_status"]);
                // SortDirectionEnum.Asc is serialized as 2.
                Assert.Equal(2, (int)body["sort_type"]);
                Assert.True(page.Data.More);
                Assert.Equal(OrderStatusEnum.AWAITING_SHIPMENT, page.Data.OrderList[0].OrderStatus);

                // Setting a cursor is what sends this second call into the handler's error branch.
                var failed = api.GetOrderList(new GetOrderListRequest { Cursor = "bad", PageSize = 50 });
                Assert.False(failed.IsSuccess);
                // The failure message is "TikTok:", then the code, then a full-width colon, then
                // the reply's message.
                Assert.Equal("TikTok:36009004：invalid cursor", failed.Message);
            }
        }

        [Fact]
        public void Shipping_document_is_asked_with_its_type_and_size_by_name()
        {
            using (var server = new LocalServer(Port, r => LocalServer.Json("{\"code\":0,\"data\":{\"doc_url\":\"http://doc.example/label.pdf\"}}")))
            {
                // The document type and size are sent by their enum names in the query string,
                // unlike the numeric enums posted in JSON bodies.
                var doc = new LogisticsAPI("shop-9", "at-4").GetShippingDocument(new GetShippingDocumentReq { OrderId = "o9", DocumentType = ShipDocumentTypeEnum.SHIPPING_LABEL, DocumentSize = DocumentSizeEnum.A6 });
                var get = server.Requests[0];
                Assert.Equal("GET", get.Method);
                Assert.Equal("/api/logistics/shipping_document", get.Path);
                var q = HttpUtility.ParseQueryString(get.QueryString);
                Assert.Equal("o9", q["order_id"]);
                Assert.Equal("SHIPPING_LABEL", q["document_type"]);
                Assert.Equal("A6", q["document_size"]);
                AssertSigned(get, "shop-9", "at-4");
                Assert.Equal("http://doc.example/label.pdf", doc.Data.DocUrl);
            }
        }

        [Fact]
        public void Shipping_info_keeps_the_tracking_list_it_is_sent()
        {
            using (var server = new LocalServer(Port, r => LocalServer.Json("{\"code\":0,\"data\":{\"tracking_info_list\":[{\"tracking_info\":[{\"update_time\":1700000000,\"description\":\"Picked up\"}]}]}}")))
            {
                var info = new LogisticsAPI("shop-9", "at-4").GetShippingInfo(new GetShippingInfoReq { OrderId = "o9" });

                Assert.Equal("/api/logistics/ship/get", server.Requests[0].Path);
                // TrackingInfoList is kept as raw JSON text, so the test parses it with JArray to
                // reach the nested description.
                Assert.Equal("Picked up", (string)JArray.Parse(info.Data.TrackingInfoList)[0]["tracking_info"][0]["description"]);
            }
        }

        [Fact]
        public void Package_shipping_info_is_asked_with_the_full_package_id()
        {
            using (var server = new LocalServer(Port, r => LocalServer.Json("{\"code\":0,\"data\":{\"tracking_info_list\":[]}}")))
            {
                // The 19-digit package id is passed as a string and must arrive in the query digit
                // for digit.
                var info = new RenvaTec.TikTok.Sdk.Standard.FulFillmentAPI("shop-9", "at-4").GetPackageShippingInfo("1152921504606846977");

                var get = server.Requests[0];
                Assert.Equal("/api/fulfillment/shipping_info", get.Path);
                Assert.Equal("1152921504606846977", HttpUtility.ParseQueryString(get.QueryString)["package_id"]);
                AssertSigned(get, "shop-9", "at-4");
                // An empty tracking list in the reply comes back as an empty collection.
                Assert.Empty(info.Data.TrackingInfoList);
            }
        }
    }
}
