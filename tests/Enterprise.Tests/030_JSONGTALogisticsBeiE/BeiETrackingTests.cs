using JSON.GTA.Logistics;
using JSON.GTA.Logistics.BeiE;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.BeiE
{
    // The carrier class implements a WPF-typed interface (ILogistics4) and cannot load under Mono, so
    // the tracking query is made through the class it calls, with the account it hands on.
    public class BeiETrackingTests
    {
        [Fact]
        public void GetTrackNumber_SendsTheSignedWaybill_AndReadsTheTrackingNumberBack()
        {
            using (var server = new LocalServer(18030, "{\"statusCode\":\"success\",\"returnDatas\":[{\"statusCode\":\"success\",\"corpBillid\":\"CB-9\",\"trackNumber\":\"TN-9\"}]}"))
            {
                Assert.True(QueryTrackNumber.GetTrackNumber("CB-9,1,RU-EXP", out var value, LogisticsCompany.KT, new[] { "cust-30", "check-30" }));

                Assert.Equal("TN-9,CB-9", value);
                var request = server.Received();
                Assert.Equal("searchOrderTracknumber", request.Query["method"]);
                var sent = JObject.Parse(request.Body);
                Assert.Equal("cust-30", (string)sent["Verify"]["LoginName"]);
                Assert.Equal("check-30", (string)sent["Verify"]["Password"]);
                Assert.Equal("CB-9", (string)sent["CorpBillidDatas"][0]["CorpBillid"]);
            }
        }
    }
}
