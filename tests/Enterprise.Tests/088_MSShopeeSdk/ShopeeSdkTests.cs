/*
 * Drives the Shopee SDK's authorisation, shop, item, order, logistics and first-mile calls against
 * an HttpListener on the host the SDK is configured to use. The listener answers with canned JSON
 * chosen by request path. The nested listener records each request's method, path, query,
 * Authorization header and parsed JSON body. Each test then checks both the request the SDK built
 * and the object it made of the reply. v1 calls are verified by AssertSignedV1, which rebuilds the
 * HMAC-SHA256 header with the shared Hmac helper, while the v2 token call is verified through its
 * query signature.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using MS.Shopee.Sdk;
using MS.Shopee.Sdk.ERP;
using MS.Shopee.Sdk.Request;
using MS.Shopee.Sdk.Request.FirstMileTracking;
using MS.Shopee.Sdk.Request.Orders;
using MS.Shopee.Sdk.V2;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.MSShopeeSdk
{
    /// <summary>
    /// Each test answers the SDK from a listener on 127.0.0.1:18088 (app.config points ShopeeApiUrl
    /// and ShopeeHost there) and checks the request it built and what it made of the reply.
    /// </summary>
    public class ShopeeSdkTests
    {
        /// <summary>
        /// The listener prefix and every expected v1 signature base are built from this value, so
        /// it must match the configured API URL exactly; a different scheme, host or port changes
        /// every expected signature.
        /// </summary>
        const string Host = "http://127.0.0.1:18088";

        /// <summary>
        /// One recorded request; Body stays null when the request arrived without a body.
        /// </summary>
        class Seen
        {
            public string Method, Path, Query, Authorization;
            public JObject Body;
        }

        /// <summary>
        /// Answers each request with the reply given for its path, recording what came in.
        /// </summary>
        class Shopee : IDisposable
        {
            /// <summary>
            /// Started in the constructor and closed by Dispose, which is what ends the background
            /// loop.
            /// </summary>
            readonly HttpListener _listener = new HttpListener();
            /// <summary>
            /// Written by the listener task under a lock on the list itself. Tests read it only
            /// after the SDK call has returned, and by then the entry exists because it is added
            /// before the reply is written.
            /// </summary>
            public readonly List<Seen> Requests = new List<Seen>();

            public Shopee(Dictionary<string, string> replies)
            {
                // HttpListener prefixes must end with a slash; this one covers every path under
                // the host.
                _listener.Prefixes.Add(Host + "/");
                _listener.Start();
                // Serves one request at a time on a pool thread, so calls the SDK makes one after
                // another are recorded in that order.
                Task.Run(() =>
                {
                    while (_listener.IsListening)
                    {
                        HttpListenerContext context;
                        // Closing the listener makes the blocked GetContext throw; returning here
                        // ends the loop instead of faulting the task.
                        try { context = _listener.GetContext(); } catch (Exception) { return; }
                        // Reads the whole body as text; an empty body is stored as a null Body
                        // rather than parsed.
                        var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                        lock (Requests)
                        {
                            Requests.Add(new Seen
                            {
                                Method = context.Request.HttpMethod,
                                Path = context.Request.Url.AbsolutePath,
                                Query = context.Request.Url.Query,
                                Authorization = context.Request.Headers["Authorization"],
                                Body = body.Length > 0 ? JObject.Parse(body) : null
                            });
                        }
                        // The reply is looked up by path alone, ignoring method and query. A path
                        // with no entry throws KeyNotFoundException inside the task, which stops
                        // the loop and leaves that request unanswered.
                        var reply = Encoding.UTF8.GetBytes(replies[context.Request.Url.AbsolutePath]);
                        context.Response.OutputStream.Write(reply, 0, reply.Length);
                        // Closing sends the default 200 status, so error replies differ from good
                        // ones only in their JSON.
                        context.Response.Close();
                    }
                });
            }

            /// <summary>
            /// Enumerable.Single throws unless exactly one request hit the path, so each use also
            /// asserts the endpoint was called once.
            /// </summary>
            public Seen Single(string path) => Requests.Single(p => p.Path == path);

            public void Dispose() => _listener.Close();
        }

        /// <summary>
        /// HMAC-SHA256 keyed with the configured partner key, written as lowercase hex; both the v1
        /// header and the v2 query signature are rebuilt with it.
        /// </summary>
        static string Hmac(string text) =>
            string.Concat(new HMACSHA256(Encoding.UTF8.GetBytes(ShopeeConfig.Instance.Key)).ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));

        /// <summary>
        /// The v1 body carries partner, shop and a current timestamp, and the header signs URL|body.
        /// </summary>
        static void AssertSignedV1(Seen seen, long shopId)
        {
            Assert.Equal("POST", seen.Method);
            Assert.Equal(shopId, seen.Body.Value<long>("shopid"));
            Assert.Equal(ShopeeConfig.Instance.PartnerId, seen.Body.Value<long>("partner_id"));
            // The timestamp must fall between 60 seconds before and 1 second after this check,
            // which allows for the time the call took.
            Assert.InRange(seen.Body.Value<long>("timestamp"), DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 1);
            // The base string is the full URL, a pipe, then the body. Re-serialising the parsed
            // body compactly reproduces what the SDK signed only if it sent compact JSON with its
            // keys in this order.
            Assert.Equal(Hmac(Host + seen.Path + "|" + seen.Body.ToString(Newtonsoft.Json.Formatting.None)), seen.Authorization);
        }

        [Fact]
        public void ShopAuthorizeAndTokenExchange_SignTheirRequests()
        {
            // Shop id 0 is enough here: the link depends only on partner id, key and redirect URI,
            // and no request is made.
            var url = new ShopeeTools(0).ShopAuthorize();
            var redirect = ShopeeConfig.Instance.RedirectUri;
            // The link's token is an unkeyed SHA-256 of the key followed by the redirect URI, in
            // lowercase hex, not an HMAC.
            var token = string.Concat(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(ShopeeConfig.Instance.Key + redirect)).Select(b => b.ToString("x2")));
            Assert.Equal($"{Host}/api/v1/shop/auth_partner?id={ShopeeConfig.Instance.PartnerId}&token={token}&redirect={redirect}", url);

            using (var shopee = new Shopee(new Dictionary<string, string> { ["/api/v2/auth/token/get"] = @"{""access_token"":""AT"",""refresh_token"":""RT"",""expire_in"":14400,""request_id"":""r1"",""error"":"""",""message"":""""}" }))
            {
                // The shop id given to the v2 ShopeeShop constructor is the one posted as shop_id.
                var answer = new MS.Shopee.Sdk.V2.API.ShopeeShop(9).GetAccessToken("CODE");

                Assert.Equal("AT", answer.access_token);
                Assert.Equal("RT", answer.refresh_token);
                Assert.Equal(14400, answer.expire_in);
                var seen = shopee.Single("/api/v2/auth/token/get");
                Assert.Equal("POST", seen.Method);
                Assert.Equal("CODE", seen.Body.Value<string>("code"));
                Assert.Equal(9, seen.Body.Value<long>("shop_id"));
                var query = System.Web.HttpUtility.ParseQueryString(seen.Query);
                // The v2 auth signature covers partner id, path and timestamp in that order, with
                // no access token or shop id. It travels as the sign query parameter rather than
                // as a header.
                Assert.Equal(Hmac(query["partner_id"] + "/api/v2/auth/token/get" + query["timestamp"]), query["sign"]);
            }
        }

        [Fact]
        public void GetShopInfo_PostsTheSignedShopCallAndMapsTheShop()
        {
            using (var shopee = new Shopee(new Dictionary<string, string> { ["/api/v1/shop/get"] = @"{""shop_id"":7,""shop_name"":""My shop"",""country"":""MY"",""status"":""NORMAL"",""is_cb"":true,""auth_time"":1600000000,""sip_a_shops"":[{""a_shopid"":70,""country"":""SG""}],""request_id"":""r2""}" }))
            {
                var shop = new ShopeeTools(7).GetShopInfo();

                AssertSignedV1(shopee.Single("/api/v1/shop/get"), 7);
                Assert.True(shop.Success);
                Assert.Equal("My shop", shop.ShopName);
                Assert.Equal("MY", shop.CountryCode);
                Assert.True(shop.IsCb);
                Assert.Equal(1600000000, shop.AuthTime);
                Assert.Equal(70, shop.SipAShops.Single().AShopId);
            }
        }

        [Fact]
        public void GetProductDetailInfo_MapsTheItemAndItsVariations()
        {
            using (var shopee = new Shopee(new Dictionary<string, string> { ["/api/v1/item/get"] = @"{""item"":{""item_id"":11,""shopid"":7,""name"":""Cup"",""status"":""NORMAL"",""condition"":""NEW"",""price"":9.5,""stock"":3,""create_time"":1600000000,""images"":[""http://img/a""],""variations"":[{""variation_id"":22,""name"":""Red"",""stock"":1,""status"":""NORMAL""}],""wholesales"":[{""min"":2,""max"":5,""unit_price"":8.0}]},""warning"":""w""}" }))
            {
                var detail = new ShopeeTools(7).GetProductDetailInfo(11);

                var seen = shopee.Single("/api/v1/item/get");
                AssertSignedV1(seen, 7);
                Assert.Equal(11, seen.Body.Value<long>("item_id"));
                Assert.True(detail.Success);
                Assert.Equal("w", detail.Warning);
                var product = detail.ProductInfo;
                Assert.Equal("Cup", product.Title);
                // Status and condition strings become the SDK enums NORMAL and NEW.
                Assert.Equal(MS.Shopee.Sdk.Enum.ShopeeProductStaeEnum.NORMAL, product.Status);
                Assert.Equal(MS.Shopee.Sdk.Enum.ShopeeProductTypeEnum.NEW, product.ProductType);
                // create_time is Unix seconds: 1600000000 is 2020-09-13 12:26:40 UTC. Converting
                // back to UTC keeps the check independent of the machine's time zone.
                Assert.Equal(new DateTime(2020, 9, 13, 12, 26, 40, DateTimeKind.Utc), product.CreateTime.ToUniversalTime());
                Assert.Equal("http://img/a", product.ImageUrls.Single());
                Assert.Equal(22, product.VariationInfos.Single().VariationId);
                // The wholesale tier's unit_price, 8.0, lands on Price.
                Assert.Equal(8.0, product.WholesaleInfos.Single().Price);
            }
        }

        [Fact]
        public void PullOrders_FetchesDetailsImagesAndHandOverMode()
        {
            // PullOrders uses four endpoints: order basics, details for the listed order numbers,
            // the item's tier variations for its image, and logistics init info for its hand-over
            // mode.
            using (var shopee = new Shopee(new Dictionary<string, string>
            {
                ["/api/v1/orders/basics"] = @"{""orders"":[{""ordersn"":""O1"",""order_status"":""READY_TO_SHIP""}],""more"":false}",
                ["/api/v1/orders/detail"] = @"{""orders"":[{""ordersn"":""O1"",""items"":[{""item_id"":11,""variation_id"":22,""item_sku"":""S""}]}],""errors"":[]}",
                ["/api/v1/item/tier_var/get"] = @"{""item_id"":11,""tier_variation"":[{""name"":""Color"",""images_url"":[""http://img/red"",""http://img/blue""]}],""variations"":[{""variation_id"":22,""tier_index"":[1]}]}",
                ["/api/v1/logistics/init_info/get"] = @"{""info_needed"":{""dropoff"":[""branch_id""],""pickup"":[]}}"
            }))
            {
                var from = new DateTime(2021, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // PageIndex carries the page size: it is posted as pagination_entries_per_page 50.
                var pulled = new ShopeeOrder(7).PullOrders(new PullOrdersRequest { UpdateTimeFrom = from, UpdateTimeTo = from.AddDays(1), Page = 0, PageIndex = 50 });

                var basics = shopee.Single("/api/v1/orders/basics");
                AssertSignedV1(basics, 7);
                // 1609459200 is 2021-01-01 00:00:00 UTC, the UpdateTimeFrom value as Unix seconds.
                Assert.Equal(1609459200, basics.Body.Value<long>("update_time_from"));
                Assert.Equal(50, basics.Body.Value<int>("pagination_entries_per_page"));
                Assert.Equal("O1", shopee.Single("/api/v1/orders/detail").Body["ordersn_list"].Single().ToString());
                var order = pulled.OrderList.Single();
                // init_info lists a field under dropoff and none under pickup, and the order's
                // type comes out as Dropoff.
                Assert.Equal("Dropoff", order.OnlineOrderType);
                Assert.Equal("http://img/blue", order.ordersDetails.orders.Single().items.Single().ProductImgUrl);
            }
        }

        [Fact]
        public void LogisticsInit_TakesTheTrackingNumberFromTheOrderWhenTheReplyLacksIt()
        {
            using (var shopee = new Shopee(new Dictionary<string, string>
            {
                ["/api/v1/logistics/init"] = @"{""tracking_number"":"""",""request_id"":""r3""}",
                ["/api/v1/orders/detail"] = @"{""orders"":[{""ordersn"":""O1"",""tracking_no"":""TN1"",""items"":[]}]}"
            }))
            {
                // The init reply carries an empty tracking_number, so the SDK also fetches the
                // order details and uses that order's tracking_no, TN1.
                var result = new ShopeeLogistics(7).LogisticsInit(new LogisticsInitRequest { ordersn = "O1", PickupModle = new Pickup { address_id = 5, pickup_time_id = "t1" } });

                var seen = shopee.Single("/api/v1/logistics/init");
                AssertSignedV1(seen, 7);
                Assert.Equal("O1", seen.Body.Value<string>("ordersn"));
                Assert.Equal(5, seen.Body["pickup"].Value<int>("address_id"));
                Assert.Equal("TN1", result.tracking_number);
            }
        }

        [Fact]
        public void LogisticsInit_ReturnsTheReplyWhenTheOrderDetailsHoldNoOrder()
        {
            using (var shopee = new Shopee(new Dictionary<string, string>
            {
                ["/api/v1/logistics/init"] = @"{""tracking_number"":"""",""request_id"":""r4""}",
                ["/api/v1/orders/detail"] = @"{""orders"":[]}"
            }))
            {
                // Here the details hold no order, so the init reply comes back as it arrived:
                // request_id r4 and an empty tracking number.
                var result = new ShopeeLogistics(7).LogisticsInit(new LogisticsInitRequest { ordersn = "O2", PickupModle = new Pickup { address_id = 5, pickup_time_id = "t1" } });

                Assert.Equal("r4", result.request_id);
                Assert.Equal("", result.tracking_number);
            }
        }

        [Fact]
        public void GenerateFirstMileNumbers_SendsTheDeclareDateAsADay()
        {
            using (var shopee = new Shopee(new Dictionary<string, string> { ["/api/v1/fm_tn/generate"] = @"{""fm_tn_list"":[""FM1"",""FM2""]}" }))
            {
                // The 15:00 time of day is dropped; only the date part is posted.
                var result = new ShopeeFirstMileTracking(7).GenerateFMTrackingNo(new GenerateFMTrackingNoRequest { declare_date = new DateTime(2021, 3, 4, 15, 0, 0), quantity = 2 });

                var seen = shopee.Single("/api/v1/fm_tn/generate");
                AssertSignedV1(seen, 7);
                Assert.Equal("2021-03-04", seen.Body.Value<string>("declare_date"));
                Assert.Equal(new[] { "FM1", "FM2" }, result.fm_tn_list);
            }
        }

        [Fact]
        public void ErrorReplies_Throw()
        {
            using (var shopee = new Shopee(new Dictionary<string, string>
            {
                ["/api/v1/orders/unbind/list"] = @"{""error"":""error_param"",""msg"":""bad page""}",
                ["/api/v1/shop/get"] = @"{""error"":""error_auth"",""msg"":""shop 8 unknown"",""request_id"":""r4""}"
            }))
            {
                // The orders endpoint's error reply becomes a plain Exception worded error:msg.
                var posted = Assert.Throws<Exception>(() => new ShopeeOrders(8).GetUnbindOrderList(new GetUnbindOrderListRequest()));
                Assert.Equal("error_param:bad page", posted.Message);

                // The shop call words its exception differently, as request_id then msg, both
                // taken from the reply.
                var shop = Assert.Throws<Exception>(() => new ShopeeTools(8).GetShopInfo());
                Assert.Equal("request_id:r4,msg:shop 8 unknown", shop.Message);
            }
        }
    }
}
