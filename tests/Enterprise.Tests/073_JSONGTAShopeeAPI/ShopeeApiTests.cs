/*
 * Calls MarketingAPI.Current against LocalServer handlers that answer by path and record each
 * request in order. The static constructor makes ShopeeConfig.Instance exist and calls
 * WebUtility.OptimalRoute once before any test. The tests check a discount created and then
 * listed, a Shopee error raised after a single request, and a boost queue update and deletion.
 */
using System;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.API;
using JSON.GTA.Shopee.Entity.Marketing;
using JSON.GTA.Utilities;
using MS.Shopee.Sdk2;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.ShopeeApi
{
    /// <summary>
    /// 073's marketing calls: Shopee's through 089 on Shopee:Host (port 18089), the boost queue on the
    /// vendor's task service at apiUri (port 18015).
    /// </summary>
    public class ShopeeApiTests
    {
        static ShopeeApiTests()
        {
            // The discard assignment only forces ShopeeConfig.Instance to be created before the
            // first call.
            _ = ShopeeConfig.Instance;
            WebUtility.OptimalRoute();
        }

        private static OnlineShop Shop()
        {
            // A new authorized shop on each call. ShopId 73 is what the boost request is expected
            // to send as shopid.
            return new OnlineShop { ShopId = 73, ShopIdentity = "73073", AccessToken = "at-073", Authrized = true, ShopType = ShopType.Shopee };
        }

        [Fact]
        public void A_discount_is_created_then_listed_with_its_status()
        {
            // One handler serves both calls: add_discount gets the new id 77, and any other path
            // gets a one-entry list with that id and status ongoing.
            using (var server = new LocalServer(18089, r => r.Path.EndsWith("/add_discount")
                ? LocalServer.Json(@"{""response"":{""discount_id"":77}}")
                : LocalServer.Json(@"{""response"":{""more"":false,""discount_list"":[{""discount_id"":77,""discount_name"":""Spring"",""status"":""ongoing"",""start_time"":1767225600,""end_time"":1767830400}]}}")))
            {
                // Only the seven-day span between start and end is checked, not the absolute
                // seconds sent.
                var start = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Local);
                var id = MarketingAPI.Current.AddDiscount(Shop(), new DiscountInfo { DiscountName = "Spring", StartTime = start, EndTime = start.AddDays(7) });
                var list = MarketingAPI.Current.GetDiscountList(Shop(), DiscountStatus.ongoing);

                Assert.Equal(77, id);
                var sent = JObject.Parse(server.Requests[0].Body);
                Assert.Equal("Spring", (string)sent["discount_name"]);
                // Times go out as whole seconds, so seven days is 7 × 86400 = 604800 between
                // start_time and end_time.
                Assert.Equal(7 * 86400, (long)sent["end_time"] - (long)sent["start_time"]);
                // The list call sends its status as a query parameter rather than in a body.
                Assert.Equal("ongoing", server.Requests[1].Query["discount_status"]);
                var listed = list.Single();
                Assert.Equal(77, listed.DiscountId);
                // The status string ongoing is read back as DiscountStatus.ongoing.
                Assert.Equal(DiscountStatus.ongoing, listed.Status);
            }
        }

        [Fact]
        public void A_Shopee_error_answer_is_raised_with_its_message_and_not_retried()
        {
            // Every request gets the same error body, so a retry would show up as a second
            // recorded request.
            using (var server = new LocalServer(18089, r => LocalServer.Json(@"{""error"":""error_param"",""message"":""discount time invalid""}")))
            using (new LocalServer(18015, "[]")) // the account server's error-help list, which the message is looked up in
            {
                // Start and end are equal. The request still reaches the server, as the Single
                // check below shows, and the server's message is what surfaces in the exception.
                var error = Assert.ThrowsAny<Exception>(() => MarketingAPI.Current.AddDiscount(Shop(), new DiscountInfo { DiscountName = "Bad", StartTime = DateTime.Now, EndTime = DateTime.Now }));

                Assert.Contains("discount time invalid", error.Message);
                // Exactly one request reached port 18089, so the error was raised without a retry.
                Assert.Single(server.Requests);
            }
        }

        [Fact]
        public void A_boost_queue_move_goes_to_the_task_service_and_reads_its_answer()
        {
            // The UpdateSort path gets IsSuccess true with Data true; any other path, the delete
            // included, gets IsSuccess false.
            using (var server = new LocalServer(18015, r => LocalServer.Json(r.Path.EndsWith("/UpdateSort") ? @"{""IsSuccess"":true,""Data"":true}" : @"{""IsSuccess"":false}")))
            {
                Assert.True(MarketingAPI.Current.UpdateSort(Shop(), 5));
                // An IsSuccess false answer makes DeleteProduct return false rather than throw.
                Assert.False(MarketingAPI.Current.DeleteProduct(5));

                Assert.Equal("/api/Boost/UpdateSort", server.Requests[0].Path);
                var sent = JObject.Parse(server.Requests[0].Body);
                // shopid comes from the shop's ShopId, and id is the value 5 passed to UpdateSort.
                Assert.Equal(73, (long)sent["shopid"]);
                Assert.Equal(5, (int)sent["id"]);
            }
        }
    }
}
