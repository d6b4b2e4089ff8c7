/*
 * Tests the CydaTix plug-in against a local server on port 18047. A waybill takes two calls to the
 * same path. DoGetNo asks for a number for the chosen kind, then PreInputSet sends the order under
 * that number, and the carrier number from the second reply is kept. Every request body carries
 * icID, TimeStamp and an MD5 built from them and the key, which AssertSigned checks. The static
 * constructor saves the customer id and key once for the class.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.CydaTix;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.CydaTix
{
    // The carrier system's host at CydaTix:CydaTix (port 18047).
    public class CydaTixTests
    {
        static CydaTixTests()
        {
            // The saved values are, by position, customer id and key. The id is sent as the number
            // icID.
            LogisticsClientHelper.Save(LogisticsCompany.CydaTix, new[] { "4701", "key-47" });
        }

        static void AssertSigned(JObject body)
        {
            Assert.Equal(4701, (int)body["icID"]);
            // lower-case hex md5 of customer id, the request's time stamp and key
            var digest = System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes("4701" + (long)body["TimeStamp"] + "key-47"));
            Assert.Equal(string.Concat(digest.Select(b => b.ToString("x2"))), (string)body["MD5"]);
        }

        [Fact]
        public void WaybillRequest_GetsANumberThenSendsTheOrder_AndKeepsTheCarrierNumbers()
        {
            // The carrier is created only for its constructor's effects before the helper is used;
            // the instance is not kept.
            new CydaTixLogistics(LogisticsCompany.CydaTix);
            var source = new LogisticsOrder2
            {
                Number = "SO-47",
                Receiver = new Receiver { Name = "Ivan", Street1 = "Lenina 1", City = "Moscow", Postcode = "101000", Mobile = "79001234567", Country = new Country2 { Code = "RU", NameCN = "俄罗斯联邦", NameEN = "Russia" } },
                OldLogistics = new LogisticsResult2(""),
                Products = new List<LogisticsProduct2> { new LogisticsProduct2 { TradeNameCn = "杯子", TradeNameEn = "cup", SkuCode = "SKU1", Quantity = 2, DeclareValue = 3, DeclareWeight = 0.25 } },
            };
            // EMSKIND's code RU01 is what DoGetNo sends as cEmsKind.
            var order = new Order(source) { EMSKIND = new MyType("RU01", "俄罗斯专线") };
            // InTurn answers the two requests in order: first with the number REF47, then with the
            // list that pairs REF47 with the carrier number LX47RU.
            using (var server = LocalServer.InTurn(18047, "{\"ReturnValue\":1,\"cNo\":\"REF47\"}", "{\"OK\":1,\"ErrList\":[{\"cNo\":\"REF47\",\"cNum\":\"LX47RU\"}]}"))
            {
                // The first domain URL for doApp and the saved account are passed in, with
                // NumberWays.Epcode given by its name.
                var submitted = LogisticsBLL.CreateCurrent().SubmitOrder(order, Helper.GetDomainUrls("doApp").Single(), Helper.GetClientAccount(), NumberWays.Epcode.ToString());

                Assert.Equal("/cgi-bin/EmsData.dll", server.Received(1).Path);
                var getNo = JObject.Parse(server.Received(1).Body);
                Assert.Equal("DoGetNo", (string)getNo["RequestName"]);
                Assert.Equal("RU01", (string)getNo["cEmsKind"]);
                AssertSigned(getNo);
                // The second body is URL-encoded, so it is decoded before parsing.
                var sent = JObject.Parse(HttpUtility.UrlDecode(server.Received(2).Body));
                AssertSigned(sent);
                var rec = sent["RecList"][0];
                Assert.Equal("PreInputSet", (string)sent["RequestName"]);
                Assert.Equal("REF47", (string)rec["cNum"]);
                // cDes is 俄罗斯, not the country's NameCN 俄罗斯联邦, while cRCountry takes NameEN.
                Assert.Equal("俄罗斯", (string)rec["cDes"]);
                Assert.Equal("Ivan", (string)rec["cReceiver"]);
                Assert.Equal("Russia", (string)rec["cRCountry"]);
                // The weight is the goods' total: 2 pieces × 0.25 = 0.5.
                Assert.Equal(0.5, (double)rec["fWeight"], 6);
                Assert.Equal("SKU1", (string)rec["GoodsList"][0]["cxGCodeB"]);
                Assert.True(submitted);
                // The cNum paired with REF47 in the reply's ErrList is kept as TrackingNumber, and
                // REF47 itself is kept as PostAccountId.
                Assert.Equal("LX47RU", source.NewLogistics.TrackingNumber);
                Assert.Equal("REF47", source.NewLogistics.PostAccountId);
            }
        }

        [Fact]
        public void QueryLogisticsInfo_AsksForTheNumber_AndReportsTheCarrierError()
        {
            var carrier = new CydaTixLogistics(LogisticsCompany.CydaTix);
            // A reply whose ReturnValue is -731 is a failure; the test expects it to surface as
            // the Chinese message asserted below.
            using (var server = new LocalServer(18047, "{\"ReturnValue\":-731}"))
            {
                var error = Assert.Throws<System.Exception>(() => carrier.QueryLogisticsInfo(new LogisticsPackage { TrackingNumber = "LX47RU" }, ShopType.Lazada));

                Assert.Equal("MD5 错误，不匹配", error.Message);
                var body = JObject.Parse(server.Received().Body);
                Assert.Equal("RecList", (string)body["RequestName"]);
                // The tracking number goes as cqNum in a RecList request.
                Assert.Equal("LX47RU", (string)body["cqNum"]);
                AssertSigned(body);
            }
        }

        [Fact]
        public void ToTimestamp_IsUnixMilliseconds()
        {
            var unixNow = (long)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalMilliseconds;
            // ToTimestamp is read after unixNow, so the difference starts at zero, and a minute of
            // slack covers slow runs.
            Assert.InRange(Helper.ToTimestamp() - unixNow, 0, 60000);
        }
    }
}
