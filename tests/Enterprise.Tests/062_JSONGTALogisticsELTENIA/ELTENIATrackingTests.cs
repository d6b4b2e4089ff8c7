/*
 * Checks that ELTENIALogistics posts a tracking query to /getOrderNumber with the saved token in
 * an AuthToken header and the package's PostAccountId as data. A 401 reply must surface as an
 * Exception whose message contains the status code.
 */
using System;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.ELTENIA;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.ELTENIA
{
    public class ELTENIATrackingTests
    {
        [Fact]
        public void QueryLogisticsInfo_SendsThePackageWithTheToken_AndReportsACarrierError()
        {
            LogisticsClientHelper.Save(LogisticsCompany.ELTENIA, new[] { "token-62" });
            var carrier = new ELTENIALogistics(LogisticsCompany.ELTENIA);
            using (var server = new LocalServer(18062, request => (401, "{\"message\":\"AuthToken invalid\"}")))
            {
                // Assert.Throws matches Exception exactly, not a subclass of it.
                var error = Assert.Throws<Exception>(() => carrier.QueryLogisticsInfo(new LogisticsPackage { PostAccountId = "G-62" }, ShopType.Lazada));

                Assert.Contains("401", error.Message);
                var request = server.Received();
                Assert.Equal("/getOrderNumber", request.Path);
                Assert.Equal("token-62", request.Headers["AuthToken"]);
                Assert.Equal("G-62", (string)JObject.Parse(request.Body)["data"]);
            }
        }
    }
}
