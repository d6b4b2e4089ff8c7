/*
 * Tests the carrier's submit, label and tracking calls against a local server on port 18056.
 * Submit wraps the source in a ShunYouOrder with a chosen channel and sends it, with a sender
 * address, as one package in a JSON packageList. The reply's first result entry supplies both
 * numbers written back onto the source. Labels take two requests: a label query whose answer names
 * a file path, then a download of that path. A carrier failure is thrown as its code and message.
 */
using System;
using System.Collections.Generic;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.ShunYouNew;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.ShunYouNew
{
    // The carrier's service at ShunYouNew:Host, its order and channel addresses by setting (port 18056).
    public class ShunYouNewTests
    {
        /// <summary>
        /// One carrier is shared by the class. Static field initializers run before the static
        /// constructor body, so it is created before the account below is saved.
        /// </summary>
        static readonly ShunYouNewLogistics Carrier = new ShunYouNewLogistics(LogisticsCompany.新顺友);

        static ShunYouNewTests()
        {
            // The first saved value is expected as customerName in the submit body.
            LogisticsClientHelper.Save(LogisticsCompany.新顺友, new[] { "cust-56", "code-56" });
        }

        [Fact]
        public void Waybill_FromAnOrder_SendsOnePackage_AndReadsTheNumbers()
        {
            var source = new LogisticsOrder2
            {
                Number = "SO-56",
                Receiver = new Receiver { Name = "Ann & Bo", Street = "1 Main St", City = "Berlin", Postcode = "10115", Tel = "030", Mobile = "01701234", Country = new Country2 { Code = "DE", NameEN = "Germany" } },
                OldLogistics = new LogisticsResult2("", "Standard"),
                IossNum = "IM276",
                Marks = new MarkCollection(new[] { new MemberMark { SeqId = 268362 } }),
                Products = new List<LogisticsProduct2> { new LogisticsProduct2 { TradeNameEn = "cup", SkuCode = "SKU1", Quantity = 2, DeclareValue = 3, DeclareWeight = 0.25, HsCode = "6912" } },
            };
            // The channel's Code, SYB, is expected as shippingMethodCode.
            var order = new ShunYouOrder(source) { Channelid = new Channels { Name = "顺邮宝", Code = "SYB" } };
            using (var server = new LocalServer(18056, "{\"ack\":\"success\",\"data\":{\"resultList\":[{\"processStatus\":\"success\",\"syOrderNo\":\"SY56\",\"trackingNumber\":\"LX56DE\"}]}}"))
            {
                // The sender address supplies shipperName.
                Assert.True(Helper.Submit(order, new Addresser { Name = "Li", City = "Shenzhen" }));

                var request = server.Received();
                Assert.Equal("/logistics/createOrder", request.Path);
                var body = JObject.Parse(request.Body);
                Assert.Equal("cust-56", (string)body["customerName"]);
                var package = body["data"]["packageList"][0];
                Assert.Equal("SO-56", (string)package["customerOrderNo"]);
                Assert.Equal("SYB", (string)package["shippingMethodCode"]);
                // The ampersand in the receiver name is expected as a space, so Ann & Bo becomes
                // Ann, three spaces, Bo.
                Assert.Equal("Ann   Bo", (string)package["shipToName"]);
                // shipToTel carries the mobile, 01701234, not the Tel value 030.
                Assert.Equal("01701234", (string)package["shipToTel"]);
                Assert.Equal("IM276", (string)package["shipToIossCode"]);
                Assert.Equal("Li", (string)package["shipperName"]);
                // declareValue is quantity times declared value: 2 × 3 = 6.0.
                Assert.Equal(6.0, (double)package["declareValue"], 6);
                Assert.Equal("6912", (string)package["productList"][0]["customsCode"]);
                Assert.Equal("LX56DE", source.NewLogistics.TrackingNumber);
                // syOrderNo goes to PostAccountId, the value the label test queries by.
                Assert.Equal("SY56", source.NewLogistics.PostAccountId);
            }
        }

        [Fact]
        public void PdfLabel_AsksForThePackage_AndReadsTheLabelFile()
        {
            var answer = "{\"ack\":\"success\",\"data\":{\"labelPath\":\"http://127.0.0.1:18056/files/SY56.pdf\",\"resultList\":[{\"processStatus\":\"success\"}]}}";
            // The handler serves PDF text for any path ending in .pdf and the JSON answer
            // otherwise. The labelPath in that answer points back at this same server.
            using (var server = new LocalServer(18056, request => (200, request.Path.EndsWith(".pdf") ? "%PDF-56" : answer)))
            {
                var pdf = Carrier.GetPdfLabel(new LogisticsPacket { PostAccountId = "SY56" }, ShopType.Lazada);

                // The first received request is the label query, with the PostAccountId as the
                // first queryParams entry.
                var request = server.Received();
                Assert.Equal("/logistics/getPackagesLabel", request.Path);
                Assert.Equal("SY56", (string)JObject.Parse(request.Body)["data"]["queryParams"][0]);
                Assert.Equal("%PDF-56", System.Text.Encoding.ASCII.GetString(pdf));
            }
        }

        [Fact]
        public void Tracking_CarrierRefusal_IsThrownWithItsCodeAndMessage()
        {
            using (var server = new LocalServer(18056, "{\"ack\":\"failure\",\"errorCode\":\"E102\",\"errorMsg\":\"包裹不存在\"}"))
            {
                var error = Assert.Throws<Exception>(() => Carrier.QueryLogisticsInfo(new LogisticsPackage { TrackingNumber = "LX56DE" }, ShopType.Lazada));

                // The message joins errorCode and errorMsg with a colon.
                Assert.Equal("E102:包裹不存在", error.Message);
                Assert.Equal("/logistics/getPackagesTrackingNumber", server.Received().Path);
            }
        }
    }
}
