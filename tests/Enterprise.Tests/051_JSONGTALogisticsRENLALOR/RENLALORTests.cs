/*
 * Runs channel lookup and order submit against one local server on port 18051, whose handler
 * answers by request path. It gives a warehouse list, a channel list, or, for any other path, the
 * order reply. The channel found by the lookup is set on an Order that wraps the source order.
 * That order is submitted with the same account, and the reply's two numbers land on the source's
 * NewLogistics.
 */
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.RENLALOR;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.RENLALOR
{
    // The carrier's services at RENLALOR:SubmitUri, RENLALOR:QueryChannelUri and RENLALOR:RegisterUri
    // (port 18051). Its tracking query shows a WPF message box and cannot run under Mono.
    public class RENLALORTests
    {
        /// <summary>
        /// Customer id, token and a flag. The id and token are what both the channel and order
        /// requests are expected to carry.
        /// </summary>
        static readonly QCType Account = new QCType("C51", "T51", true);

        [Fact]
        public void ChannelsAndWaybill_AreAskedWithTheAccount_AndTheOrderCarriesChannelReceiverAndGoods()
        {
            new RENLALORLogistics(LogisticsCompany.RENLALOR);
            var source = new LogisticsOrder2
            {
                Number = "SO-51",
                Receiver = new Receiver { Name = "Ann", Street1 = "1 Main St", City = "Leeds", Postcode = "LS1", Mobile = "0712", Country = new Country2 { Code = "GB", NameEN = "United Kingdom" } },
                OldLogistics = new LogisticsResult2("", "Standard"),
                Products = new List<LogisticsProduct2> { new LogisticsProduct2 { TradeNameEn = "cup", TradeNameCn = "杯子", SkuCode = "SKU1", Quantity = 2, DeclareWeight = 0.3 } },
            };
            // Each path gets a fixed 200 reply. The /hwc/orders call is answered by the final
            // branch.
            using (var server = new LocalServer(18051, request =>
                request.Path == "/hwc/warehouses" ? (200, "{\"errorMsg\":\"\",\"data\":[{\"warehouseId\":\"W1\",\"warehouseName\":\"UK\"}]}")
                : request.Path == "/hwc/channels" ? (200, "[{\"Name\":\"Royal Mail\",\"Code\":\"RM48\",\"warehouseId\":\"W1\"}]")
                : (200, "{\"errorCode\":true,\"data\":[{\"TrackingNumber\":\"RM000051GB\",\"FreightNumber\":\"F51\"}]}")))
            {
                var channel = Helper.GetChannels(Account).Single();
                var order = new Order(source) { OrderChannel = channel };
                var submitted = Helper.Submit(order, Account);

                // The channel name joins its Name with the name of the warehouse whose warehouseId
                // matches, W1 here. Royal Mail and UK give Royal Mail(UK).
                Assert.Equal("Royal Mail(UK)", channel.Name);
                Assert.Equal("customerId=C51&token=T51", server.Requests.First(r => r.Path == "/hwc/channels").Body);
                var request = server.Requests.Single(r => r.Path == "/hwc/orders");
                // The order call carries the account in its query string, while the channel call
                // sends it as a form body.
                Assert.Equal("C51", request.Query["customerId"]);
                Assert.Equal("T51", request.Query["token"]);
                var sent = JObject.Parse(request.Body)["OrderList"][0];
                Assert.Equal("SO-51", (string)sent["custVoucherId"]);
                Assert.Equal("RM48", (string)sent["transport"]);
                Assert.Equal("GB", (string)sent["receiver"]["receivecountryCode"]);
                Assert.Equal("Ann", (string)sent["receiver"]["receiveName"]);
                Assert.Equal("SKU1", (string)sent["orderDetail"][0]["productSku"]);
                // Total weight is quantity times product weight: 2 × 0.3 = 0.6.
                Assert.Equal(0.6, (double)sent["totalWeight"], 6);
                Assert.True(submitted);
                Assert.Equal("RM000051GB", source.NewLogistics.TrackingNumber);
                // FreightNumber becomes PostAccountId, and TrackingNumber becomes the tracking
                // number.
                Assert.Equal("F51", source.NewLogistics.PostAccountId);
            }
        }
    }
}
