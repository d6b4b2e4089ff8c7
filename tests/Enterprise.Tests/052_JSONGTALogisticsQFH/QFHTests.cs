/*
 * Tests order submit and label printing against a local server on port 18052. The expected sign
 * header is rebuilt with the Sign helper over the saved token followed by request fields. Submit
 * wraps the source in a QFHOrder with a chosen channel and sends it with a sender address. The
 * reply's logistics_no and the channel code are written back onto the source. The label test
 * passes a PostAccountId that joins channel and warehouse with a dash, and expects the decoded
 * label bytes back.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.QFH;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.QFH
{
    // The carrier's services at QFH:Host, QFH:SubmitUri and QFH:QueryChannelUri (port 18052). The tracking
    // query checks the login through the login window first, which cannot load under Mono.
    public class QFHTests
    {
        // upper-case hex md5 of the token and the signed fields
        static string Sign(string text) => BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");

        static QFHTests()
        {
            // The single saved value is the user token. It is sent as the userToken header and
            // comes first in each signed text below.
            LogisticsClientHelper.Save(LogisticsCompany.QFH, new[] { "token-52" });
        }

        [Fact]
        public void WaybillRequest_FromAnOrder_IsSignedAndCarriesReceiverSenderAndGoods_AndReadsTheNumber()
        {
            var source = new LogisticsOrder2
            {
                Number = "SO-52",
                CurrentShop = new OnlineShop { ShopId = 5252 },
                Receiver = new Receiver { Name = "Ann", Street1 = "1 Main St", City = "Paris", Province = "IDF", Postcode = "75001", Tel = "0102", Mobile = "0612345678", Country = new Country2 { Code = "FR" } },
                OldLogistics = new LogisticsResult2("", "Standard"),
                IossNum = "IM250",
                AlreadyTaxedType = EUOrderType.IOSS,
                Products = new List<LogisticsProduct2> { new LogisticsProduct2 { TradeNameEn = "cup", TradeNameCn = "杯子", SkuCode = "SKU1", Quantity = 2, DeclareValue = 3, DeclareWeight = 0.2 } },
            };
            // Apmethod's Value, FR01, is what the test expects as channelCode and inside the
            // signature.
            var order = new QFHOrder(source) { Apmethod = new MyTypes { Name = "法国专线", Value = "FR01" } };
            var sender = new Addresser { Name = "Li", Street = "1 Nanshan Rd", City = "Shenzhen", Country = "CN" };
            using (var server = new LocalServer(18052, "{\"success\":true,\"logistics_no\":\"QF0001\"}"))
            {
                Assert.True(Helper.Submit(order, sender));

                var request = server.Received();
                var body = JObject.Parse(request.Body);
                Assert.Equal("/api/order/create", request.Path);
                Assert.Equal("token-52", request.Headers["userToken"]);
                // The signed text is the token, channel, order number and receiver fields joined
                // with no separators, in exactly this order. It includes the literal text null at
                // the position shown.
                Assert.Equal(Sign("token-52FR01SO-52AnnFRIDFParis1 Main Stnull0612345678061234567875001"), request.Headers["sign"]);
                Assert.Equal("FR01", (string)body["channelCode"]);
                Assert.Equal("IM250", (string)body["ioss"]);
                Assert.Equal("Ann", (string)body["receiverInfo"]["name"]);
                Assert.Equal("Li", (string)body["senderInfo"]["name"]);
                Assert.Equal("SKU1", (string)body["declareInfos"][0]["sku"]);
                // Total weight is quantity times product weight: 2 × 0.2 = 0.4.
                Assert.Equal(0.4, (double)body["totalWeight"], 6);
                Assert.Equal("QF0001", source.NewLogistics.TrackingNumber);
                // PostAccountId keeps the channel code FR01, the first half of the value the label
                // test passes in.
                Assert.Equal("FR01", source.NewLogistics.PostAccountId);
            }
        }

        [Fact]
        public void GetPdfLabel_SignsWithChannelAndNumbers_AndDecodesTheInlineLabel()
        {
            using (var server = new LocalServer(18052, "{\"success\":true,\"type\":\"2\",\"base64\":\"JVBERi0=\"}"))
            {
                // PostAccountId FR01-W1 is split at the dash. FR01 is signed as the channel, and
                // W1 is sent as warehouseCode.
                var label = new QFHLogistics().GetPdfLabel(new LogisticsPacket { PostAccountId = "FR01-W1", PackageId = "SO-52", TrackNumber = "QF0001" }, ShopType.Lazada);

                var request = server.Received();
                var body = JObject.Parse(request.Body);
                Assert.Equal("/api/order/printOrder", request.Path);
                // The label signature is the token, channel, package id and tracking number,
                // concatenated in that order.
                Assert.Equal(Sign("token-52FR01SO-52QF0001"), request.Headers["sign"]);
                Assert.Equal("W1", (string)body["warehouseCode"]);
                Assert.Equal("QF0001", (string)body["orderNo"]);
                // The reply's base64 field is decoded into the returned label bytes.
                Assert.Equal("%PDF-", System.Text.Encoding.ASCII.GetString(label));
            }
        }

        [Fact]
        public void Order_FromAReceiverWithNoCountry_IsBuiltWithNoDestination()
        {
            var source = new LogisticsOrder2 { Number = "SO-52", CurrentShop = new OnlineShop { ShopId = 5252 }, Receiver = new Receiver { Name = "Ann" }, OldLogistics = new LogisticsResult2("", "Standard") };
            // A receiver with no Country still lets the QFHOrder constructor complete, and
            // Apdestination is left null.
            Assert.Null(new QFHOrder(source).Apdestination);
        }
    }
}
