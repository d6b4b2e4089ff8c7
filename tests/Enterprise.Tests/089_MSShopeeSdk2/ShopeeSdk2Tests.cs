/*
 * Drives two Shopee SDK client families against a local listener: the ShopeeToolBase family
 * (ShopeeTools, ShopeeShop and the ERP classes) and the clients signed with ShopeeConfig's partner
 * id and key, such as ShopeeOrder. Most tests go through Serve, which answers exactly one request
 * with a canned body and returns what the SDK sent. The tests then check the method, path, query
 * and body, the HMAC-SHA256 signature rebuilt from the sent timestamp, and how the reply is
 * mapped. The static constructor reads both families' settings before any test runs. One test only
 * parses JSON, and one uses LocalServer to watch two concurrent calls.
 */
using MS.Shopee.Sdk2;
using MS.Shopee.Sdk2.API;
using MS.Shopee.Sdk2.Model;
using MS.Shopee.Sdk2.RequestModel;
using MS.Shopee.Sdk2.RequestModel.Discount;
using MS.Shopee.Sdk2.RequestModel.Logistics;
using MS.Shopee.Sdk2.RequestModel.Order;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Enterprise.Tests.MSShopeeSdk2
{
    /// <summary>
    /// Both client families against a listener on 127.0.0.1:18089 (app.config points ShopeeOpenPlatformUrl
    /// and Shopee:Host there, with Shopee:Environment=Config).
    /// </summary>
    public class ShopeeSdk2Tests
    {
        private const string Prefix = "http://127.0.0.1:18089/";

        /// <summary>
        /// Under Mono the first use of System.Web in the process empties ConfigurationManager's
        /// settings, so both clients' settings are taken in before any call runs.
        /// </summary>
        static ShopeeSdk2Tests()
        {
            _ = ShopeeConfig.Instance;
            _ = ShopeeToolBase._apiUrl;
        }

        /// <summary>
        /// Holds the parts of one received request that the asserts read.
        /// </summary>
        private class Seen
        {
            public string Method, Path, Body, ContentType;
            public NameValueCollection Query;
        }

        /// <summary>
        /// Serves one request with the given body and hands back what was sent.
        /// </summary>
        private static Seen Serve(byte[] reply, Action call)
        {
            // The listener is started before call runs, so the SDK's request cannot arrive before
            // anyone is listening.
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(Prefix);
                listener.Start();
                // The request is accepted on a background task because call keeps the test thread
                // busy until the reply is written.
                var task = Task.Run(() =>
                {
                    var ctx = listener.GetContext();
                    var memory = new MemoryStream();
                    ctx.Request.InputStream.CopyTo(memory);
                    var seen = new Seen
                    {
                        Method = ctx.Request.HttpMethod,
                        Path = ctx.Request.Url.AbsolutePath,
                        Query = ctx.Request.QueryString,
                        ContentType = ctx.Request.ContentType,
                        Body = Encoding.UTF8.GetString(memory.ToArray())
                    };
                    ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                    ctx.Response.Close();
                    return seen;
                });
                // call must send exactly one request, because the task accepts only one; if call
                // sends none, task.Result keeps waiting.
                call();
                // task.Result blocks until the request has been served, and it rethrows any
                // failure from the listener task wrapped in an AggregateException.
                return task.Result;
            }
        }

        /// <summary>
        /// Text replies are sent as their UTF-8 bytes.
        /// </summary>
        private static Seen Serve(string reply, Action call) => Serve(Encoding.UTF8.GetBytes(reply), call);

        /// <summary>
        /// Returns the lowercase hex of HMAC-SHA256 over the UTF-8 text, the form the SDK puts in
        /// sign.
        /// </summary>
        private static string Hmac(string key, string text)
        {
            using (var h = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
            {
                return BitConverter.ToString(h.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLower();
            }
        }

        /// <summary>
        /// Checks a shop-level signature of the ShopeeToolBase family.
        /// </summary>
        private static void AssertShopSigned(Seen seen, long shopId, string token)
        {
            Assert.Equal(shopId.ToString(), seen.Query["shop_id"]);
            Assert.Equal(token, seen.Query["access_token"]);
            // The shop-level base string is the partner id, path, timestamp, access token and shop
            // id with no separators. The timestamp is taken from the request itself so the check
            // does not depend on the clock.
            Assert.Equal(Hmac(ShopeeToolBase._key, $"{ShopeeToolBase._partnerId}{seen.Path}{seen.Query["timestamp"]}{token}{shopId}"), seen.Query["sign"]);
        }

        [Fact]
        public void Auth_AuthorizeUrlAndTokenExchange()
        {
            // The one-argument form carries only the shop id, which the token exchange later sends
            // as shop_id.
            var tools = new ShopeeTools(7001);
            var authUrl = new Uri(tools.ShopAuthorize());
            var authQuery = new NameValueCollection();
            // The authorize URL is parsed by hand, splitting each pair at '=' and unescaping the
            // value.
            foreach (var pair in authUrl.Query.TrimStart('?').Split('&'))
            {
                authQuery.Add(pair.Split('=')[0], Uri.UnescapeDataString(pair.Split('=')[1]));
            }
            Assert.Equal("/api/v2/shop/auth_partner", authUrl.AbsolutePath);
            Assert.Equal(ShopeeToolBase._redirectUrl, authQuery["redirect"]);
            // The authorize URL is signed over the partner id, path and timestamp only, because no
            // shop token exists yet.
            Assert.Equal(Hmac(ShopeeToolBase._key, $"{ShopeeToolBase._partnerId}/api/v2/shop/auth_partner{authQuery["timestamp"]}"), authQuery["sign"]);

            MS.Shopee.Sdk2.ResponseModel.GetAccessTokenResponse token = null;
            var seen = Serve("{\"access_token\":\"tok-1\",\"refresh_token\":\"ref-1\",\"expire_in\":14400}",
                () => token = tools.GetAccessToken("code-1"));

            Assert.Equal("POST", seen.Method);
            Assert.Equal("/api/v2/auth/token/get", seen.Path);
            // The token exchange is signed the same way, with no token or shop id in the base
            // string.
            Assert.Equal(Hmac(ShopeeToolBase._key, $"{ShopeeToolBase._partnerId}/api/v2/auth/token/get{seen.Query["timestamp"]}"), seen.Query["sign"]);
            var body = JObject.Parse(seen.Body);
            Assert.Equal("code-1", (string)body["code"]);
            Assert.Equal(7001, (long)body["shop_id"]);
            Assert.Equal("tok-1", token.access_token);
            Assert.Equal("ref-1", token.refresh_token);
            Assert.Equal(14400, token.expire_in);
        }

        [Fact]
        public void Auth_ShopTokenExchangeSendsShopIdOrMainAccountIdInSnakeCase()
        {
            var shop = new ShopeeShop(8003);
            var seen = Serve("{\"access_token\":\"tok-6\"}", () => shop.GetAccessToken("code-6"));
            Assert.Equal("/api/v2/auth/token/get", seen.Path);
            // Without a main account id the body carries shop_id; with one given, it carries
            // main_account_id, both in snake case.
            Assert.Equal(8003, (long)JObject.Parse(seen.Body)["shop_id"]);

            seen = Serve("{\"access_token\":\"tok-7\"}", () => shop.GetAccessToken("code-7", 9001));
            Assert.Equal(9001, (long)JObject.Parse(seen.Body)["main_account_id"]);
        }

        [Fact]
        public void Products_ItemListIsASignedGetWithRepeatedStatus()
        {
            // ERP clients take the shop id and access token that AssertShopSigned expects to find
            // in the query.
            var product = new MS.Shopee.Sdk2.ERP.ShopeeProduct(7002, "tok-2");
            MS.Shopee.Sdk2.ResponseModel.BaseResponseModel<MS.Shopee.Sdk2.ResponseModel.ItemListResponseModel> res = null;
            // The reply's first item has a status and the second has none, and both must still be
            // read.
            var seen = Serve("{\"error\":\"\",\"message\":\"\",\"response\":{\"item\":[{\"item_id\":11,\"item_status\":\"NORMAL\"},{\"item_id\":12}],\"total_count\":2,\"has_next_page\":true,\"next_offset\":2}}",
                () => res = product.GetProductListInfo(new ItemListRequestModel { offset = 0, page_size = 2, item_status = new List<string> { "NORMAL", "UNLIST" } }));

            Assert.Equal("GET", seen.Method);
            Assert.Equal("/api/v2/product/get_item_list", seen.Path);
            AssertShopSigned(seen, 7002, "tok-2");
            // A list value is sent as the same key repeated once per status, not as one joined
            // value.
            Assert.Equal(new[] { "NORMAL", "UNLIST" }, seen.Query.GetValues("item_status"));
            Assert.Equal("2", seen.Query["page_size"]);
            Assert.True(res.IsSuccess);
            Assert.True(res.response.has_next_page);
            Assert.Equal(new long[] { 11, 12 }, res.response.item.ConvertAll(i => i.item_id));
        }

        [Fact]
        public void Marketing_AddDiscountPostsTheModelAsJson()
        {
            var discount = new MS.Shopee.Sdk2.ERP.ShopeeDiscount(7003, "tok-3");
            MS.Shopee.Sdk2.ResponseModel.BaseResponseModel<MS.Shopee.Sdk2.ResponseModel.Discount.AddDiscountResponse> res = null;
            // 2030-01-02 03:04:05 UTC is 1893553445 Unix seconds, the value expected as start_time
            // in the body.
            var start = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            var seen = Serve("{\"response\":{\"discount_id\":555}}",
                () => res = discount.AddDiscount(new AddDiscountRequest { discount_name = "d1", start_time = Common.GetDateTimeStampUnix(start), end_time = 1900000000 }));

            Assert.Equal("POST", seen.Method);
            Assert.Equal("/api/v2/discount/add_discount", seen.Path);
            AssertShopSigned(seen, 7003, "tok-3");
            var body = JObject.Parse(seen.Body);
            Assert.Equal("d1", (string)body["discount_name"]);
            Assert.Equal(1893553445L, (long)body["start_time"]);
            // discount_id is read from the response object of the reply.
            Assert.Equal(555, res.response.discount_id);
        }

        [Fact]
        public void Media_ImageUploadIsMultipartWithThePublicSignature()
        {
            var file = Path.Combine(Path.GetTempPath(), "sdk089-" + Guid.NewGuid().ToString("N") + ".jpg");
            File.WriteAllBytes(file, Encoding.ASCII.GetBytes("JPEGDATA-089"));
            try
            {
                var media = new MS.Shopee.Sdk2.ERP.ShopeeMediaSpace(7004, "tok-4");
                MS.Shopee.Sdk2.ResponseModel.BaseResponseModel<MS.Shopee.Sdk2.ResponseModel.UploadImageResponseModel> res = null;
                var seen = Serve("{\"response\":{\"image_info\":{\"image_id\":\"img-9\"}}}", () => res = media.UploadProductImg(file));

                Assert.Equal("POST", seen.Method);
                Assert.Equal("/api/v2/media_space/upload_image", seen.Path);
                // Image upload uses the public signature: there is no access token in the query,
                // and the sign covers only the partner id, path and timestamp.
                Assert.Null(seen.Query["access_token"]);
                Assert.Equal(Hmac(ShopeeToolBase._key, $"{ShopeeToolBase._partnerId}/api/v2/media_space/upload_image{seen.Query["timestamp"]}"), seen.Query["sign"]);
                Assert.StartsWith("multipart/form-data", seen.ContentType);
                // The file goes into a multipart part named image, carrying its bytes as written.
                Assert.Contains("name=\"image\"", seen.Body);
                Assert.Contains("JPEGDATA-089", seen.Body);
                Assert.Equal("img-9", res.response.image_info.image_id);
            }
            finally
            {
                // The temporary file is removed even when an assert fails.
                File.Delete(file);
            }
        }

        [Fact]
        public void ErrorReply_ThrowsErrorAndMessage()
        {
            var tools = new ShopeeTools(7005, "tok-5");
            Exception ex = null;
            var seen = Serve("{\"error\":\"error_auth\",\"message\":\"Invalid access_token.\"}",
                () => ex = Record.Exception(() => tools.GetShopInfo()));

            Assert.Equal("/api/v2/shop/get_shop_info", seen.Path);
            AssertShopSigned(seen, 7005, "tok-5");
            // An error reply becomes an Exception whose message is error and message joined by a
            // colon.
            Assert.Equal("error_auth:Invalid access_token.", ex.Message);
        }

        [Fact]
        public void Orders_DetailAsksDistinctOrdersAndAllFields()
        {
            // ShopeeOrder is signed with ShopeeConfig's partner id and key, not with
            // ShopeeToolBase's.
            var config = ShopeeConfig.Instance;
            var order = new ShopeeOrder(8001, "tok-b1");
            MS.Shopee.Sdk2.ResponseModel.BaseResponseModel<MS.Shopee.Sdk2.ResponseModel.GetOrderDetailsResponse> res = null;
            var seen = Serve("{\"response\":{\"order_list\":[{\"order_sn\":\"A\",\"order_status\":\"READY_TO_SHIP\",\"total_amount\":12.5}]}}",
                () => res = order.GetOrderDetails(new GetOrderDetailsRequest { order_sn_list = new[] { "A", "B", "A" } }));

            Assert.Equal("GET", seen.Method);
            Assert.Equal("/api/v2/order/get_order_detail", seen.Path);
            Assert.Equal(config.PartnerId.ToString(), seen.Query["partner_id"]);
            Assert.Equal("8001", seen.Query["shop_id"]);
            // Here the partner id also travels as its own query field, and the base string still
            // ends with the token followed by the shop id.
            Assert.Equal(Hmac(config.Key, $"{config.PartnerId}/api/v2/order/get_order_detail{seen.Query["timestamp"]}tok-b18001"), seen.Query["sign"]);
            // The duplicate "A" is dropped and the order numbers are comma-joined in first-seen
            // order.
            Assert.Equal("A,B", seen.Query["order_sn_list"]);
            // The optional fields are sent as one comma-separated value that includes
            // package_list.
            Assert.Contains("package_list", seen.Query["response_optional_fields"].Split(','));
            Assert.True(res.IsSuccess);
            Assert.Equal("READY_TO_SHIP", res.response.order_list[0].order_status);
            Assert.Equal(12.5m, res.response.order_list[0].total_amount);
        }

        [Fact]
        public void Logistics_TrackingNumberWithNoOptionalFieldsIsSent()
        {
            // An empty optional-fields array must still let the request go out, with order_sn in
            // the query.
            var seen = Serve("{\"response\":{\"tracking_number\":\"T9\"}}",
                () => new ShopeeLogistics(8004, "tok-b4").GetTrackingNumber(new GetTrackingNumberRequest { order_sn = "S9", response_optional_fields = new string[0] }));

            Assert.Equal("/api/v2/logistics/get_tracking_number", seen.Path);
            Assert.Equal("S9", seen.Query["order_sn"]);
        }

        [Fact]
        public void Logistics_DocumentDownloadGivesPdfAsBase64OrTheError()
        {
            var logistics = new ShopeeLogistics(8002, "tok-b2");
            var request = new DownloadShippingDocumentRequest
            {
                shipping_document_type = "NORMAL_AIR_WAYBILL",
                order_list = new List<ShippingOrderInfo> { new ShippingOrderInfo { order_sn = "S1" } }
            };
            var pdf = Encoding.ASCII.GetBytes("%PDF-1.4 label");
            MS.Shopee.Sdk2.ResponseModel.BaseResponseModel<MS.Shopee.Sdk2.ResponseModel.Logistics.GetAirwayBillSingleResponse> res = null;
            // The listener answers with raw PDF bytes, not JSON.
            var seen = Serve(pdf, () => res = logistics.DownloadShippingDocument(request));

            Assert.Equal("POST", seen.Method);
            Assert.Equal("/api/v2/logistics/download_shipping_document", seen.Path);
            Assert.Equal("8002", seen.Query["shop_id"]);
            var body = JObject.Parse(seen.Body);
            Assert.Equal("S1", (string)body["order_list"][0]["order_sn"]);
            // JObject's indexer gives null only for an absent key, so this shows that
            // package_number is left out of the body rather than sent as null.
            Assert.Null(body["order_list"][0]["package_number"]);
            // A reply that is not JSON is returned Base64-encoded in BuuferBase64.
            Assert.Equal(Convert.ToBase64String(pdf), res.response.BuuferBase64);

            // The same request answered with an error JSON yields a failed response carrying the
            // error code, instead of throwing.
            Serve("{\"error\":\"logistics.package_can_not_print\",\"message\":\"not ready\"}", () => res = logistics.DownloadShippingDocument(request));
            Assert.False(res.IsSuccess);
            Assert.Equal("logistics.package_can_not_print", res.error);
        }

        [Fact]
        public void Chat_next_page_takes_the_nanosecond_cursor_of_the_last_page()
        {
            // No request is made here: the cursor from one page's reply is put unquoted into the
            // next request's JSON.
            var page = Newtonsoft.Json.JsonConvert.DeserializeObject<MS.Shopee.Sdk2.ResponseModel.Chat.GetConversationListResponseModel>(
                "{\"page_result\":{\"more\":true,\"next_cursor\":{\"next_message_time_nano\":\"1700000000123456789\"}}}");
            var next = Newtonsoft.Json.JsonConvert.DeserializeObject<MS.Shopee.Sdk2.RequestModel.Chat.GetConversationListRequestModel>(
                "{\"direction\":\"older\",\"next_timestamp_nano\":" + page.page_result.next_cursor.next_message_time_nano + "}");

            // The value has 19 digits and must reach the long field exactly; a double could not
            // hold all of them.
            Assert.Equal(1700000000123456789, next.next_timestamp_nano);
        }

        [Fact]
        public void Tools_built_for_two_shops_on_two_threads_each_call_with_their_own_shop_and_token()
        {
            // The reply is the same for every request, so only the sent shop id and token differ
            // between the two threads.
            using (var server = new LocalServer(18089, r => LocalServer.Json("{\"shop_name\":\"S\"}")))
            {
                // The barrier holds both threads until both ShopeeTools instances exist, so both
                // calls run after both constructions. Any value written at construction and shared
                // between instances would then show up as a mixed pair.
                var built = new System.Threading.Barrier(2);
                var threads = new[] { new System.Threading.Thread(() => { var tools = new ShopeeTools(9001, "tok-a"); built.SignalAndWait(); tools.GetShopInfo(); }),
                    new System.Threading.Thread(() => { var tools = new ShopeeTools(9002, "tok-b"); built.SignalAndWait(); tools.GetShopInfo(); }) };
                Array.ForEach(threads, t => t.Start());
                Array.ForEach(threads, t => t.Join());

                // Arrival order depends on thread timing, so the pairs are sorted before
                // comparing.
                var sent = server.Requests.Select(r => r.Query["shop_id"] + ":" + r.Query["access_token"]).OrderBy(s => s);
                Assert.Equal(new[] { "9001:tok-a", "9002:tok-b" }, sent);
            }
        }

        [Fact]
        public void Marketing_DiscountDetailReadsFractionalOriginalPrices()
        {
            var product = new MS.Shopee.Sdk2.ERP.ShopeeProduct(7004, "tok-4");
            MS.Shopee.Sdk2.ResponseModel.BaseResponseModel<MS.Shopee.Sdk2.ResponseModel.DiscountDetailResponseModel> res = null;
            var seen = Serve("{\"error\":\"\",\"message\":\"\",\"response\":{\"discount_id\":555,\"item_list\":[{\"item_id\":11,\"item_original_price\":19.9,\"item_promotion_price\":15.5}],\"more\":false}}",
                () => res = product.GetDiscountDetail(555, 0, 50));

            Assert.Equal("/api/v2/discount/get_discount", seen.Path);
            Assert.Equal("555", seen.Query["discount_id"]);
            // The original price 19.9 has a fraction and must be read unchanged.
            Assert.Equal(19.9, res.response.item_list[0].item_original_price);
        }

        [Fact]
        public void Marketing_DiscountDetailReadsTheModelsOfAnItem()
        {
            var product = new MS.Shopee.Sdk2.ERP.ShopeeProduct(7004, "tok-4");
            MS.Shopee.Sdk2.ResponseModel.BaseResponseModel<MS.Shopee.Sdk2.ResponseModel.DiscountDetailResponseModel> res = null;
            Serve("{\"error\":\"\",\"message\":\"\",\"response\":{\"discount_id\":555,\"item_list\":[{\"item_id\":11,\"model_list\":[{\"model_id\":111,\"model_name\":\"Red\",\"model_original_price\":20,\"model_promotion_price\":16}]}],\"more\":false}}",
                () => res = product.GetDiscountDetail(555, 0, 50));

            // A discount item can carry a model_list, and its single model keeps its id and
            // promotion price.
            var model = Assert.Single(res.response.item_list[0].model_list);
            Assert.Equal(111, model.model_id);
            Assert.Equal(16, model.model_promotion_price);
        }
    }
}
