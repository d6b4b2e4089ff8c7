/*
 * Runs the Wish SDK's legacy calls (LoginApi, OrderAPI and ProductAPI with a ShopInfoModel) and
 * its v3 API classes (instances built with a token) against LocalServer. LocalServer's handler
 * picks a status code and JSON body for each request. Each test checks the method, path, query,
 * form fields, headers or JSON body the SDK sent, then what it made of the answer. The legacy
 * tests show paging, value rounding, the multi-call product upload, and how error codes set
 * ProductErrorMessage or Success. The v3 tests show Bearer headers, JSON bodies that omit unset
 * fields, and an error status that yields a result instead of an exception.
 */
using System;
using System.Linq;
using MS.Wish;
using MS.Wish.V3.API;
using MS.Wish.V3.Model.Enum;
using MS.Wish.V3.Model.Enum.Product;
using MS.Wish.V3.Model.Request.Orders;
using MS.Wish.V3.Model.Request.Product;
using MS.Wish.V3.Model.Response.Product;
using Newtonsoft.Json.Linq;
using Xunit;
using static MS.Wish.WishProductModel;

namespace Enterprise.Tests.Wish
{
    /// <summary>
    /// The Wish SDK against a local server (appSettings Wish:Host points at port 18090).
    /// </summary>
    public class WishTests
    {
        /// <summary>
        /// The SDK reaches LocalServer only because the configured Wish host uses this port;
        /// changing one means changing the other.
        /// </summary>
        private const int Port = 18090;

        [Fact]
        public void LegacyGetToken_PostsTheCodeAndReadsTheTokens()
        {
            // Code 0 marks success, and the token fields are read from data.
            using (var server = new LocalServer(Port, r => (200, "{\"code\":0,\"data\":{\"access_token\":\"AT\",\"refresh_token\":\"RT\",\"merchant_id\":\"M1\"}}")))
            {
                var shop = LoginApi.GetToken(new ShopInfoModel { Code = "C1" });

                var req = server.Requests.Single();
                Assert.Equal("POST", req.Method);
                Assert.Equal("/api/v2/oauth/access_token", req.Path);
                // The authorisation code and grant type go as form fields of a POST, not on the
                // query.
                Assert.Equal("C1", req.Form["code"]);
                Assert.Equal("authorization_code", req.Form["grant_type"]);
                Assert.True(shop.Success);
                Assert.Equal(("AT", "RT", "M1"), (shop.ShopToken, shop.RefreshToken, shop.ShopMerchantId));
            }
        }

        [Fact]
        public void LegacyGetAllOrder_PagesByOffsetAndMapsTheOrder()
        {
            const string answer = "{\"code\":0,\"data\":[{\"Order\":{\"order_id\":\"O1\",\"state\":\"SHIPPED\",\"cost\":1.23456,\"quantity\":2,"
                + "\"order_time\":\"2020-01-01T00:00:00Z\",\"last_updated\":\"2020-01-02T00:00:00Z\",\"ShippingDetail\":{\"city\":\"Paris\",\"name\":\"Ann\"}}}]}";
            using (var server = new LocalServer(Port, r => (200, answer)))
            {
                // Page 3 with 50 per page becomes start=100, that is (3 − 1) × 50; a null start
                // date leaves out since entirely.
                var orders = OrderAPI.GetALLOrder(null, 3, 50, new ShopInfoModel { ShopToken = "tok" });

                var req = server.Requests.Single();
                Assert.Equal("GET", req.Method);
                Assert.Equal("/api/v2/order/multi-get", req.Path);
                Assert.Equal(("100", "50", "tok"), (req.Query["start"], req.Query["limit"], req.Query["access_token"]));
                Assert.Null(req.Query["since"]);
                var order = orders.Single();
                // Cost 1.23456 comes back rounded to three decimals, 1.235, and the state text
                // maps to WishOrderOnlineState.SHIPPED.
                Assert.Equal(("O1", WishOrderOnlineState.SHIPPED, 1.235, 2), (order.OrderID, order.OnlineState, order.Cost, order.Quantity));
                Assert.Equal(("Paris", "Ann"), (order.Receiver.City, order.Receiver.ReceiverName));
                // The reply has no shipping date, so ShippingDate stays null rather than a default
                // DateTime.
                Assert.Null(order.ShippingDate);
            }
        }

        [Fact]
        public void LegacyRefreshToken_WithoutDataMarksTheShopFailed()
        {
            // Code 1016 with an empty data object counts as failure.
            using (var server = new LocalServer(Port, r => (200, "{\"code\":1016,\"message\":\"revoked\",\"data\":{}}")))
            {
                var shop = LoginApi.RefreshToken(new ShopInfoModel { RefreshToken = "RT", Success = true });

                Assert.Equal("/api/v2/oauth/refresh_token", server.Requests.Single().Path);
                // The returned shop reports failure even though the input was marked successful.
                Assert.False(shop.Success);
            }
        }

        [Fact]
        public void LegacyGetAllFulfillOrder_SendsTheStartTime()
        {
            using (var server = new LocalServer(Port, r => (200, "{\"code\":0,\"data\":[]}")))
            {
                OrderAPI.GetALLFulfillOrder(new DateTime(2020, 1, 2, 8, 0, 0, DateTimeKind.Utc), 1, 50, new ShopInfoModel { ShopToken = "tok" });

                var req = server.Requests.Single();
                Assert.Equal("/api/v2/order/get-fulfill", req.Path);
                // The start time is sent to the second with no zone suffix: 08:00 UTC goes out as
                // 2020-01-02T08:00:00.
                Assert.Equal("2020-01-02T08:00:00", req.Query["since"]);
            }
        }

        [Fact]
        public void LegacyAddProduct_CreatesProductThenVariantsThenShipping()
        {
            // Replies by path suffix. product/add returns P1 with its first variant V0,
            // variant/add returns V1, and anything else, here the shipping update, gets an empty
            // success.
            using (var server = new LocalServer(Port, r =>
                r.Path.EndsWith("product/add") ? (200, "{\"code\":0,\"data\":{\"Product\":{\"id\":\"P1\",\"variants\":[{\"Variant\":{\"id\":\"V0\"}}]}}}")
                : r.Path.EndsWith("variant/add") ? (200, "{\"code\":0,\"data\":{\"Variant\":{\"id\":\"V1\"}}}")
                : (200, "{\"code\":0,\"data\":{}}")))
            {
                var product = new WishProduct
                {
                    Name = "Cup", Description = "d", Tags = "a,b", ParentSku = "PS",
                    MainImage = new WishProductImage { ImageUri = "http://img/1.jpg" },
                    Variants = new[] { new WishProductVariants { SKU = "S0", Price = 2 }, new WishProductVariants { SKU = "S1", Price = 3 } },
                    Shippings = "[{\"SelectShippingType\":\"CustomPrice\",\"CountryCode\":\"US\",\"ShippingPrice\":4.567},{\"SelectShippingType\":\"DisabledCountry\",\"CountryCode\":\"FR\"}]"
                };

                ProductAPI.AddProduct(product, new ShopInfoModel { ShopToken = "tok" });

                // The order of calls matters, because the variant and shipping calls use the
                // product id returned by product/add.
                Assert.Equal(new[] { "/api/v2/product/add", "/api/v2/variant/add", "/api/v2/product/update-multi-shipping" }, server.Requests.Select(r => r.Path));
                Assert.Equal(("Cup", "S0", "http://img/1.jpg"), (server.Requests[0].Form["name"], server.Requests[0].Form["sku"], server.Requests[0].Form["main_image"]));
                Assert.Equal(("PS", "S1"), (server.Requests[1].Form["parent_sku"], server.Requests[1].Form["sku"]));
                var shipping = server.Requests[2];
                Assert.Equal("P1", shipping.Query["id"]);
                // 4.567 is sent with two decimals, 4.57, under the country code as the field name;
                // FR goes into disabled_countries.
                Assert.Equal(("4.57", "FR"), (shipping.Form["US"], shipping.Form["disabled_countries"]));
                // Ids are written back onto the passed product and its variants, and a successful
                // run leaves ProductErrorMessage empty rather than null.
                Assert.Equal(("P1", "V0", "V1", ""), (product.ProductID, product.Variants[0].VariantsID, product.Variants[1].VariantsID, product.ProductErrorMessage));
            }
        }

        [Fact]
        public void LegacyErrorCodes_ThrowTheMessageOrMarkTheTokenExpired()
        {
            // The update call gets HTTP 400 with code 1001; every other path gets 200 with code
            // 1015.
            using (var server = new LocalServer(Port, r => r.Path.EndsWith("product/update")
                ? (400, "{\"code\":1001,\"message\":\"bad name\",\"data\":{}}")
                : (200, "{\"code\":1015,\"message\":\"expired\",\"data\":{}}")))
            {
                var shop = new ShopInfoModel { ShopToken = "tok", Success = true };
                var product = ProductAPI.UpdateProduct(new WishProduct { ProductID = "P1", Variants = new WishProductVariants[0] }, shop);
                // The 1001 message is stored on the returned product instead of being thrown.
                Assert.Equal("bad name", product.ProductErrorMessage);

                // Code 1015 makes the read return null and marks the passed shop object failed, so
                // a ShopInfoModel shared across calls carries the expiry forward.
                Assert.Null(ProductAPI.GetOneProduct("P1", shop));
                Assert.False(shop.Success);
            }
        }

        [Fact]
        public void V3OAuthGetToken_SendsCredentialsOnTheQueryWithoutBearer()
        {
            using (var server = new LocalServer(Port, r => (200, "{\"code\":0,\"data\":{\"access_token\":\"AT\",\"refresh_token\":\"RT\"}}")))
            {
                // The v3 token call is a GET with every credential on the query.
                var res = new OAuthAPI().GetToken("C1");

                var req = server.Requests.Single();
                Assert.Equal(("GET", "/api/v3/oauth/access_token"), (req.Method, req.Path));
                Assert.Equal(("C1", "authorization_code"), (req.Query["code"], req.Query["grant_type"]));
                Assert.Equal("YOUR_CLIENT_SECRET", req.Query["client_secret"]); // the configured app secret
                // No Authorization header is sent, since this call runs before any token exists.
                Assert.Null(req.Headers["Authorization"]);
                Assert.Equal(("AT", "RT"), (res.Data.AccessToken, res.Data.RefreshToken));
            }
        }

        [Fact]
        public void V3Orders_FilterOnTheQueryAndShipWithAJsonBody()
        {
            using (var server = new LocalServer(Port, r => r.Method == "GET"
                ? (200, "{\"code\":0,\"data\":[{\"id\":\"O1\",\"state\":\"SHIPPED\"}]}")
                : (200, "{\"code\":0,\"data\":{\"id\":\"O1\",\"state\":\"SHIPPED\"}}")))
            {
                // The constructor's token appears as the Bearer tok header checked below.
                var api = new OrdersAPI("tok");
                // The two states are joined with a comma into one states parameter, and unset
                // filters such as released_at_min are omitted.
                var list = api.GetOrders(new GetOrdersRequest { Limit = 10, States = new[] { OrderStatesEnum.APPROVED, OrderStatesEnum.SHIPPED } });
                api.ShipOrUpdateTracking("O1", new ShipOrUpdateTrackingReq { ShippingProvider = "USPS", TrackingNumber = "T1" });
                // A blank order id throws ArgumentNullException before any request is sent, which
                // is why only two requests are counted.
                Assert.Throws<ArgumentNullException>(() => api.GetOrder(" "));

                Assert.Equal(2, server.Requests.Count);
                var get = server.Requests[0];
                Assert.Equal(("/api/v3/orders", "Bearer tok"), (get.Path, get.Headers["Authorization"]));
                Assert.Equal(("10", "APPROVED,SHIPPED"), (get.Query["limit"], get.Query["states"]));
                Assert.Null(get.Query["released_at_min"]);
                Assert.Equal(OrderStatesEnum.SHIPPED, list.Data.Single().State);
                var put = server.Requests[1];
                Assert.Equal(("PUT", "/api/v3/orders/O1/tracking"), (put.Method, put.Path));
                var body = JObject.Parse(put.Body);
                Assert.Equal(("USPS", "T1"), ((string)body["shipping_provider"], (string)body["tracking_number"]));
                // The unset ship note is left out of the JSON body rather than sent as null.
                Assert.False(body.ContainsKey("ship_note"));
            }
        }

        [Fact]
        public void V3CreateProduct_PostsJsonWithoutNullFields()
        {
            using (var server = new LocalServer(Port, r => (200, "{\"code\":0,\"data\":{\"id\":\"P1\",\"name\":\"Cup\"}}")))
            {
                var res = new ProductsAPI("tok").CreateProduct(new CreateProductReq
                {
                    Name = "Cup",
                    Condition = ProductConditionEnum.NEW,
                    Variations = new System.Collections.Generic.List<CreateProductVariation>
                    {
                        new CreateProductVariation { Sku = "S1", Price = new CurrencyPrice { Amount = 2.5m, CurrencyCode = "USD" } }
                    }
                });

                var req = server.Requests.Single();
                Assert.Equal(("POST", "/api/v3/products", "Bearer tok"), (req.Method, req.Path, req.Headers["Authorization"]));
                var body = JObject.Parse(req.Body);
                // The condition enum is written by name, NEW, and the decimal price keeps 2.5
                // exactly.
                Assert.Equal(("Cup", "NEW", "S1", 2.5m), ((string)body["name"], (string)body["condition"], (string)body["variations"][0]["sku"], (decimal)body["variations"][0]["price"]["amount"]));
                // The unset description is omitted from the body.
                Assert.False(body.ContainsKey("description"));
                Assert.Equal(("P1", "Cup"), (res.Data.Id, res.Data.Name));
            }
        }

        [Fact]
        public void V3MerchantSettings_ErrorStatusGivesTheCodeAndMessage()
        {
            // Every request gets HTTP 401 with a JSON error body.
            using (var server = new LocalServer(Port, r => (401, "{\"code\":4000,\"message\":\"Unauthorized\"}")))
            {
                var res = new MerchantAPI("tok").GetMerchantSettings();

                Assert.Equal("/api/v3/merchant/settings", server.Requests.Single().Path);
                // The non-success status does not throw; the result carries the body's code and
                // message, and no data.
                Assert.Equal((4000, "Unauthorized"), (res.Code, res.Message));
                Assert.Null(res.Data);
            }
        }
    }
}
