/*
 * Loads the logistics plug-ins from the test's base directory and checks the carriers they make.
 * Accounts are stored with LogisticsClientHelper.Save before loading, and packages are found
 * through LogisticsPackages. The first test calls Gss, LoloPlus and Gss again against one SOAP
 * reply on port 18231, checking each request's path and appKey. The second keeps two orders and
 * checks the JSON body of a QFH label request on port 18052.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JSON.GTA;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.Start
{
    // What the Logistics window does with the plug-ins the start lists: Imlb2c's companies Gss and LoloPlus
    // at Imlb2c:<company> (port 18231), QFH's labels at QFH:Host (port 18052).
    public class LogisticsWindowTests
    {
        [Fact]
        public void EachCompanyOfAPlugin_IsMadeWhenUsed_SoItsTrackingGoesToItsOwnAddressWithItsOwnAccount()
        {
            // Accounts are saved before the plug-ins load; the first value of each is the appKey
            // its requests must carry.
            LogisticsClientHelper.Save(LogisticsCompany.Gss, new[] { "key-gss", "token-gss" });
            LogisticsClientHelper.Save(LogisticsCompany.LoloPlus, new[] { "key-lolo", "token-lolo" });
            var plugins = LogisticsPlugins.Load(AppDomain.CurrentDomain.BaseDirectory, new List<string>());
            var gss = plugins.Single(p => p.Company == LogisticsCompany.Gss);
            var lolo = plugins.Single(p => p.Company == LogisticsCompany.LoloPlus);
            var answer = "{\"ask\":\"Success\",\"data\":{\"order_code\":\"OC-1\",\"tracking_no\":\"TN-1\"}}";
            using (var server = new LocalServer(18231, "<SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\"><SOAP-ENV:Body>"
                + "<ns1:callServiceResponse xmlns:ns1=\"http://www.example.org/Ec/\"><response>" + answer + "</response></ns1:callServiceResponse></SOAP-ENV:Body></SOAP-ENV:Envelope>"))
            {
                // Gss is called again after LoloPlus, so the third request shows Gss keeps its own
                // path and key after the other company ran.
                foreach (var plugin in new[] { gss, lolo, gss })
                    ((ILogistics2)plugin.Make()).QueryLogisticsInfo(LogisticsPackages.Find("R-1"), ShopType.Lazada);

                Assert.Equal(new[] { "/gss/svc", "/lolo/svc", "/gss/svc" }, server.Requests.Select(r => r.Path).ToArray());
                // appKey is found by local name, so the check holds whatever namespace prefix the
                // envelope uses.
                Assert.Equal(new[] { "key-gss", "key-lolo", "key-gss" },
                    server.Requests.Select(r => (string)XDocument.Parse(r.Body).Descendants().Single(e => e.Name.LocalName == "appKey")).ToArray());
            }
        }

        [Fact]
        public void Label_OfAnOrderTheCarrierTook_AsksWithTheNumbersItsWaybillReturned()
        {
            LogisticsClientHelper.Save(LogisticsCompany.QFH, new[] { "token-52" });
            // The last waybill value, "FR01-W1", must be split at the dash into the account id
            // FR01 and the warehouse code W1.
            var order = new LogisticsOrder2 { Number = "SO-124", NewLogistics = new LogisticsResult2("QF0124", "法国专线", 6, 0.4, "FR01-W1") };
            // The second order has no waybill, so finding the first by its tracking number has
            // something to pass over.
            LogisticsPackages.Keep(new[] { order, new LogisticsOrder2 { Number = "SO-125" } });
            var carrier = (ILogistics5)LogisticsPlugins.Load(AppDomain.CurrentDomain.BaseDirectory, new List<string>()).Single(p => p.Company == LogisticsCompany.QFH).Make();
            using (var server = new LocalServer(18052, "{\"success\":true,\"type\":\"2\",\"base64\":\"JVBERi0=\"}"))
            {
                // The seller enters the tracking number the waybill returned.
                carrier.GetPdfLabel(LogisticsPackages.Find("QF0124"), ShopType.Lazada);

                var body = JObject.Parse(server.Received().Body);
                Assert.Equal("FR01", (string)body["PostAccountId"]);
                Assert.Equal("W1", (string)body["warehouseCode"]);
                // The order number is sent as channelCode and the waybill's tracking number as
                // orderNo.
                Assert.Equal("SO-124", (string)body["channelCode"]);
                Assert.Equal("QF0124", (string)body["orderNo"]);
            }
        }
    }
}
