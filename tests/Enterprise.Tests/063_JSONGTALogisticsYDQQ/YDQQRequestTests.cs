/*
 * Submits a packet order through ViewModel against a LocalServer on port 18063 and checks both the
 * request and the numbers written back onto the source order. The saved account list holds two
 * four-field groups. The assertions expect the ticket and shop name of the second group, the one
 * whose last field is True, rather than the first. Declared products go out as a declareList with
 * one line per product.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.YDQQ;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.YDQQ
{
    public class YDQQRequestTests
    {
        [Fact]
        public void Submit_SendsThePacketOrderWithTheOpenAccountsTicket_AndHandsTheNumbersBack()
        {
            LogisticsClientHelper.Save(LogisticsCompany.YDQQ, new[] { "old", "pw-0", "ticket-0", "False", "shop63", "pw-1", "ticket-63", "True" });
            var source = new LogisticsOrder2
            {
                Number = "O-63",
                OldLogistics = new LogisticsResult2(null, "Standard"),
                Receiver = new Receiver { Name = "Ann", Street1 = "1 Main St", City = "Berlin", Province = "BE", Postcode = "10115", Mobile = "0170123456", Country = new Country2 { Code = "DE" } },
                Products = new List<LogisticsProduct2> { new LogisticsProduct2 { SkuCode = "SKU-1", TradeNameCn = "杯子", TradeNameEn = "Cup", Quantity = 2, DeclareValue = 3.5, DeclareWeight = 0.25, HsCode = "6912" } },
            };
            // Unlike the other order tests, this ViewModel is built with its constructor from the
            // source order. Orders[0] is the order object whose Channel is set and whose
            // IsSubmitted is checked.
            var model = new ViewModel(null, new ReadOnlyCollection<LogisticsOrder2>(new[] { source }), ShopType.Lazada);
            var order = model.Orders[0];
            order.Channel = new YwChannel { Id = "DE-PK", Name = "Germany packet" };
            // content.frtTrackNumber becomes TrackingNumber. trackNumber joined by a hyphen to the
            // account's shop name becomes PostAccountId, so YD63 and shop63 give YD63-shop63.
            using (var server = new LocalServer(18063, "{\"code\":\"0\",\"content\":{\"frtTrackNumber\":\"LX63DE\",\"trackNumber\":\"YD63\"}}"))
            {
                Assert.True(model.Submit(order));

                var request = server.Received();
                Assert.Equal("/order/createOrder.json", request.Path);
                Assert.Equal("ticket-63", request.Headers["ticket"]);
                var sent = JObject.Parse(request.Body);
                Assert.Equal("O-63", (string)sent["orderCode"]);
                Assert.Equal("DE-PK", (string)sent["productCode"]);
                Assert.Equal("DE", (string)sent["countryCode"]);
                Assert.Equal("Ann", (string)sent["username"]);
                Assert.Equal("SKU-1", (string)sent["declareList"][0]["sku"]);
                Assert.Equal(2, (int)sent["declareList"][0]["quantity"]);
                // The product sets no battery flag, and the declaration line is expected to carry
                // N.
                Assert.Equal("N", (string)sent["declareList"][0]["isPowerBattery"]);
                Assert.True(order.IsSubmitted);
                Assert.Equal("LX63DE", source.NewLogistics.TrackingNumber);
                Assert.Equal("YD63-shop63", source.NewLogistics.PostAccountId);
            }
        }
    }
}
