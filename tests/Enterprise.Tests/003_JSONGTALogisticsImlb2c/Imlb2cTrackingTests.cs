/*
 * Checks the Imlb2c tracking lookup over SOAP against a local server. The request is a callService
 * element that carries the service name, the saved key and token, and JSON parameters. The reply's
 * response element holds JSON, and its tracking_no and order_code become the result's
 * TrackingNumber and PostAccountId.
 */
using System.Linq;
using System.Xml.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.Imlb2c;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.Imlb2c
{
    public class Imlb2cTrackingTests
    {
        [Fact]
        public void QueryLogisticsInfo_CallsTheServiceWithTheReference_AndReadsTheTrackingNumberBack()
        {
            // Saved in the order key then token, which the request sends as appKey and appToken.
            LogisticsClientHelper.Save(LogisticsCompany.Imlb2c, new[] { "key-3", "token-3" });
            var carrier = new Imlb2cLogistics(LogisticsCompany.Imlb2c);
            var answer = "{\"ask\":\"Success\",\"data\":{\"order_code\":\"OC-3\",\"tracking_no\":\"TN-3\"}}";
            using (var server = new LocalServer(18003, "<SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\"><SOAP-ENV:Body>"
                + "<ns1:callServiceResponse xmlns:ns1=\"http://www.example.org/Ec/\"><response>" + answer + "</response></ns1:callServiceResponse></SOAP-ENV:Body></SOAP-ENV:Envelope>"))
            {
                var result = carrier.QueryLogisticsInfo(new LogisticsPackage { PackageCode = "R-3" }, ShopType.Lazada);

                Assert.Equal("TN-3", result.TrackingNumber);
                Assert.Equal("OC-3", result.PostAccountId);
                // Matched by local name, so the element is found whatever namespace prefix the
                // request uses.
                var call = XDocument.Parse(server.Received().Body).Descendants().Single(e => e.Name.LocalName == "callService");
                Assert.Equal("getOrderByRefCode", (string)call.Element("service"));
                Assert.Equal("key-3", (string)call.Element("appKey"));
                Assert.Equal("token-3", (string)call.Element("appToken"));
                // The package's PackageCode travels as Ref_code inside the paramsJson string.
                Assert.Equal("R-3", (string)JObject.Parse((string)call.Element("paramsJson"))["Ref_code"]);
            }
        }

        /// <summary>
        /// A Gss carrier is made after the Imlb2c one. The Imlb2c carrier's request must still
        /// carry key-3, so building another company's carrier does not replace the credentials an
        /// existing one sends.
        /// </summary>
        [Fact]
        public void QueryLogisticsInfo_GoesToItsOwnCompany_WhenAnotherCompanysCarrierWasMadeAfterIt()
        {
            LogisticsClientHelper.Save(LogisticsCompany.Imlb2c, new[] { "key-3", "token-3" });
            LogisticsClientHelper.Save(LogisticsCompany.Gss, new[] { "key-g", "token-g" });
            var carrier = new Imlb2cLogistics(LogisticsCompany.Imlb2c);
            new Imlb2cLogistics(LogisticsCompany.Gss);
            var answer = "{\"ask\":\"Success\",\"data\":{\"order_code\":\"OC-3\",\"tracking_no\":\"TN-3\"}}";
            using (var server = new LocalServer(18003, "<SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\"><SOAP-ENV:Body>"
                + "<ns1:callServiceResponse xmlns:ns1=\"http://www.example.org/Ec/\"><response>" + answer + "</response></ns1:callServiceResponse></SOAP-ENV:Body></SOAP-ENV:Envelope>"))
            {
                Assert.Equal("TN-3", carrier.QueryLogisticsInfo(new LogisticsPackage { PackageCode = "R-3" }, ShopType.Lazada).TrackingNumber);
                var call = XDocument.Parse(server.Received().Body).Descendants().Single(e => e.Name.LocalName == "callService");
                Assert.Equal("key-3", (string)call.Element("appKey"));
            }
        }
    }
}
