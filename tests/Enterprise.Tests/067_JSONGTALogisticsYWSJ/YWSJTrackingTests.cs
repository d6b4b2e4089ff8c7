using JSON.GTA.Logistics;
using JSON.GTA.Logistics.YWSJ;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.YWSJ
{
    // The carrier class implements a WPF-typed interface and cannot load under Mono, so the
    // tracking query runs through the class it calls, with the company and account it loads.
    public class YWSJTrackingTests
    {
        [Fact]
        public void GetTrackNumber_AsksForTheOrderWithTheAccount_AndReadsBothNumbers()
        {
            LogisticsClientHelper.Save(LogisticsCompany.河南邮政, new[] { "client-67", "token-67", "label-67" });
            Common.Current.Company = LogisticsCompany.河南邮政;
            Assert.True(Common.Current.GetAccount(LogisticsCompany.河南邮政));
            using (var server = new LocalServer(18067, "{\"statusCode\":\"success\",\"returnDatas\":[{\"statusCode\":\"success\",\"trackNumber\":\"LX67CN\",\"corpBillid\":\"C-67\"}]}"))
            {
                string value;
                Assert.True(QueryTrackNumber.GetTrackNumber("O-67", LogisticsCompany.河南邮政, out value));

                Assert.Equal("LX67CN,C-67", value);
                var request = server.Received();
                Assert.Equal("/webservice/PublicService.asmx", request.Path);
                var sent = JObject.Parse(request.Body);
                Assert.Equal("client-67", (string)sent["authinfo"]["partnerid"]);
                Assert.Equal("token-67", (string)sent["authinfo"]["checkword"]);
                Assert.Equal("O-67", (string)sent["logisticsOrderInfo"][0]["orderid"]);
            }
        }
    }
}
