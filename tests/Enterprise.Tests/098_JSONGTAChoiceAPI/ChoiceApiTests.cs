/*
 * Exercises the Choice order, warehouse-binding and category-forecast API classes against local
 * listeners that record each request and replay canned JSON answers in order. Each test builds a
 * shop with the same identity and token, calls one API method, then inspects the recorded call:
 * the method name, the session token and the JSON sent in param0. The failure cases check how a
 * refused answer is retried and wrapped, how an error envelope surfaces, and that an emptied cache
 * file does not keep the forecast from asking the service again.
 */
using System;
using Enterprise.Tests.Iop;
using Newtonsoft.Json.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Choice.API;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using Xunit;

namespace Enterprise.Tests.Choice
{
    /// <summary>The Choice API layer through the Miravia SDK's Choice clients against a local gateway (Miravia:Host, port 18112).</summary>
    public class ChoiceApiTests
    {
        /// <summary>
        /// Every IopGateway in this class opens on this one port, so each gateway must be disposed
        /// by its using block before the next test opens another.
        /// </summary>
        private const int Port = 18112;

        /// <summary>
        /// Every shop here is a Choice shop with identity "cn-8001" and token "tok-c", and only the
        /// id differs. The tests expect the token to go out as the session parameter and the seller
        /// id to be the digits after "cn-", so "cn-8001" is sent as 8001.
        /// </summary>
        private static OnlineShop Shop(long id)
        {
            return new OnlineShop(id, ShopType.Choice, "cn-8001") { AccessToken = "tok-c", ShopSite = ShopSite.Global };
        }

        [Fact]
        public void ConfirmPurchaseOrder_SendsTheOrderOfTheShopsChannelSeller()
        {
            // The gateway answers the single call with a success result. The test then expects
            // exactly one recorded call, whose param0 holds the order number, the all-quantity
            // flag as passed and the channel user id as a string.
            using (var gateway = new IopGateway(Port, "{\"code\":\"0\",\"result\":{\"success\":true}}"))
            {
                Assert.True(OrderApi.Current.ConfirmPurchaseOrder(Shop(9801), "PO-1", true));

                var call = Assert.Single(gateway.Calls);
                Assert.Equal("aliexpress.ascp.po.confirmPurchaseOrder", call.Parameters["method"]);
                Assert.Equal("tok-c", call.Parameters["session"]);
                var param = JObject.Parse(call.Parameters["param0"]);
                Assert.Equal("8001", (string)param["channel_user_id"]);
                Assert.Equal("PO-1", (string)param["purchase_order_no"]);
                Assert.True((bool)param["all_quantity_confirm"]);
            }
        }

        [Fact]
        public void ConfirmPurchaseOrder_RefusedThreeTimes_FailsWithThePlatformsError()
        {
            // The envelope is well formed (code "0"), but its result reports success false with an
            // error code. Three copies are queued so that each attempt gets the same refusal.
            var refused = "{\"code\":\"0\",\"result\":{\"success\":false,\"error_code\":\"PO_CLOSED\",\"error_msg\":\"closed\"}}";
            using (var gateway = new IopGateway(Port, refused, refused, refused))
            {
                // Three recorded calls mean the refusal is tried three times before the method
                // gives up. What escapes is a plain Exception, and the platform's AliApiException
                // with its error code rides along as the inner exception.
                var ex = Assert.Throws<Exception>(() => OrderApi.Current.ConfirmPurchaseOrder(Shop(9802), "PO-2", false));

                Assert.Equal(3, gateway.Calls.Count);
                var inner = Assert.IsType<AliApiException>(ex.InnerException);
                Assert.Equal("PO_CLOSED", inner.ErrorCode);
            }
        }

        [Fact]
        public void QueryCreateShippingMarkPdf_GivesTheBoxMarkOfTheOrder()
        {
            // Here success arrives as the string "true" rather than a boolean, and the PDF address
            // sits in data. The method is expected to return that address unchanged.
            using (var gateway = new IopGateway(Port, "{\"code\":\"0\",\"result\":{\"success\":\"true\",\"data\":\"http://pdf.test/mark.pdf\"}}"))
            {
                var pdf = OrderApi.Current.QueryCreateShippingMarkPdf(Shop(9803), "PO-3", 2);

                Assert.Equal("http://pdf.test/mark.pdf", pdf);
                var call = Assert.Single(gateway.Calls);
                var param = JObject.Parse(call.Parameters["param0"]);
                Assert.Equal("PO-3", (string)param["purchase_order_no"]);
                // The box number passed as an int goes out as a JSON integer.
                Assert.Equal(2L, (long)param["box_number"]);
            }
        }

        [Fact]
        public void Bind_LinksTheSkuToTheWarehouseItem_AndAnErrorAnswerThrows()
        {
            // Two answers are queued in order: a success for the first Bind, then an envelope
            // whose code is not "0" for the second.
            using (var gateway = new IopGateway(Port, "{\"code\":\"0\",\"result\":{\"success\":true}}",
                "{\"code\":\"IllegalAccessToken\",\"message\":\"token expired\"}"))
            {
                // One instance serves both Bind calls, so the second runs against the same shop
                // and token.
                var api = WarehouseProductApi.EnsureInstance(Shop(9804));
                Assert.True(api.Bind(11, 22, 33));
                var param = JObject.Parse(gateway.Calls[0].Parameters["param0"]);
                // The shop's Global site is expected to appear as the channel "AE_GLOBAL". The
                // seller id goes out as a number, unlike the string that ConfirmPurchaseOrder
                // sends.
                Assert.Equal("AE_GLOBAL", (string)param["channel"]);
                Assert.Equal(8001L, (long)param["channel_seller_id"]);
                Assert.Equal(22L, (long)param["sku_id"]);
                Assert.Equal(33L, (long)param["sc_item_id"]);

                // Unlike the refused purchase order, the error envelope throws AliApiException
                // directly, carrying the envelope's code as ErrorCode.
                var ex = Assert.Throws<AliApiException>(() => api.Bind(11, 22, 33));
                Assert.Equal("IllegalAccessToken", ex.ErrorCode);
            }
        }

        [Fact]
        public void CategoryForecast_WithAnEmptyCachedFile_AsksTheServiceAgain()
        {
            var shop = Shop(9805);
            // The forecast cache lives under the shop's database folder. Deleting it first makes
            // the first call miss the cache and reach the server.
            var cache = System.IO.Path.Combine(shop.GetShopDBPath(true), "CategoryForecast");
            if (System.IO.Directory.Exists(cache))
                System.IO.Directory.Delete(cache, true);
            // The answer holds an empty suitability list, so both calls return empty results. Only
            // the request count tells a cached read from a fresh one.
            const string answer = "{\"aliexpress_postproduct_redefining_categoryforecast_response\":{\"result\":{\"category_suitability_list\":[]}}}";
            using (var gateway = new LocalServer(18013, r => LocalServer.Json(answer)))
            {
                var api = ProductCategoryQmApi.CreaceInstance(shop);
                // The first result is ignored; this call only fills the cache.
                api.CategoryForecast("Desk lamp", "https://ae01.alicdn.com/kf/lamp.jpg");
                // the cached answer is left empty, as an interrupted write leaves it
                foreach (var file in System.IO.Directory.GetFiles(cache, "*", System.IO.SearchOption.AllDirectories))
                    System.IO.File.WriteAllText(file, "");

                Assert.Empty(api.CategoryForecast("Desk lamp", "https://ae01.alicdn.com/kf/lamp.jpg"));
                // Two requests show that the emptied cache file was treated as a miss rather than
                // parsed as an answer.
                Assert.Equal(2, gateway.Requests.Count);
            }
        }
    }
}
