/*
 * Checks the carrier's tracking query against a local server on port 18048 that refuses. The query
 * posts the first saved credential and the package code as a form body, and it throws the server's
 * msg text as the exception message.
 */
using System;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.WELVIRIO;
using Xunit;

namespace Enterprise.Tests.WELVIRIO
{
    public class WELVIRIOTrackingTests
    {
        [Fact]
        public void QueryLogisticsInfo_PostsTheKeyAndPackage_AndReportsRefusal()
        {
            LogisticsClientHelper.Save(LogisticsCompany.HWD, new[] { "key-1", "pwd-1" });
            var carrier = new WELVIRIOLogistics(LogisticsCompany.HWD);
            using (var server = new LocalServer(18048, "{\"status\":\"500\",\"msg\":\"no such waybill\"}"))
            {
                var error = Assert.Throws<Exception>(() => carrier.QueryLogisticsInfo(new LogisticsPackage { PackageCode = "P-9" }, ShopType.Lazada));

                Assert.Equal("no such waybill", error.Message);
                var request = server.Received();
                Assert.Equal("POST", request.Method);
                // Of the saved key and password pair, only key-1 appears in the exact body
                // expected here.
                Assert.Equal("apiKey=key-1&type=2&id=P-9", request.Body);
            }
        }
    }
}
