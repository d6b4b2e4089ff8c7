/*
 * Checks the BelbeDex carrier's tracking query against a local server on port 18055. Each test
 * saves a partner id and check word for BelbeDex through LogisticsClientHelper before building the
 * carrier, and the request's authinfo carries that pair. Two failures are covered. In one, a
 * success reply holds a refused entry, and that entry's message becomes the exception's. In the
 * other, a failure reply has no entries and a fixed message is thrown.
 */
using System;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.BelbeDex;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.BelbeDex
{
    public class BelbeDexTrackingTests
    {
        [Fact]
        public void QueryLogisticsInfo_AsksForTheOrderWithTheAccount_AndReportsTheCarriersRefusal()
        {
            LogisticsClientHelper.Save(LogisticsCompany.BelbeDex, new[] { "partner-55", "check-55" });
            var carrier = new BelbeDexLogistics(LogisticsCompany.BelbeDex);
            using (var server = new LocalServer(18055, "{\"statusCode\":\"success\",\"returnDatas\":[{\"statusCode\":\"failure\",\"message\":\"order not found\"}]}"))
            {
                // The package's PostAccountId is what the query sends as the order id.
                var error = Assert.Throws<Exception>(() => carrier.QueryLogisticsInfo(new LogisticsPackage { PostAccountId = "C-55" }, ShopType.Lazada));

                Assert.Equal("order not found", error.Message);
                var request = server.Received();
                Assert.Equal("/PostOrderInterface", request.Path);
                Assert.Equal("searchOrderTracknumber", request.Query["method"]);
                var sent = JObject.Parse(request.Body);
                Assert.Equal("partner-55", (string)sent["authinfo"]["partnerid"]);
                Assert.Equal("check-55", (string)sent["authinfo"]["checkword"]);
                // The order goes in as the first entry of logisticsOrderInfo.
                Assert.Equal("C-55", (string)sent["logisticsOrderInfo"][0]["orderid"]);
            }
        }

        [Fact]
        public void QueryLogisticsInfo_ReportsAFailureReplyWithoutEntriesAsAFailure()
        {
            LogisticsClientHelper.Save(LogisticsCompany.BelbeDex, new[] { "partner-55", "check-55" });
            var carrier = new BelbeDexLogistics(LogisticsCompany.BelbeDex);
            using (new LocalServer(18055, "{\"statusCode\":\"failure\",\"message\":\"bad account\"}"))
            {
                var error = Assert.Throws<Exception>(() => carrier.QueryLogisticsInfo(new LogisticsPackage { PostAccountId = "C-55" }, ShopType.Lazada));

                // The reply's own message is not passed on here; a fixed text is thrown in its
                // place.
                Assert.Equal("获取失败", error.Message);
            }
        }
    }
}
