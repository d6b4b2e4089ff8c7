/*
 * Drives the Etg56 order window's model through its non-public Submit against a local SOAP server
 * on port 18037, checking both calls it makes. Submit first sends addParcelService with the
 * account and the parcel. It then sends forecastByRefNoService with the order number and keeps the
 * tracking number from that second reply on the source order. The model is created without running
 * its constructor, so only the Account set here is in place when Submit runs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.Etg56;
using JSON.GTA.Logistics.Etg56.Service;
using Xunit;

namespace Enterprise.Tests.Etg56
{
    public class Etg56WaybillTests
    {
        /// <summary>
        /// Wraps an operation's result in a reply envelope whose response element is the operation
        /// name plus Response, for example addParcelServiceResponse, in the service namespace.
        /// </summary>
        static string Soap(string operation, string result) =>
            "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><ns2:" + operation + "Response xmlns:ns2=\"http://service.parcel.webservice/\">"
            + result + "</ns2:" + operation + "Response></soap:Body></soap:Envelope>";

        // The order window's model is reached without its window (a WPF type), with the account and the
        // ship type the window would have chosen.
        [Fact]
        public void Submit_AddsTheOrderAsAParcel_ThenForecastsIt_AndKeepsTheTrackingNumber()
        {
            var source = new LogisticsOrder2
            {
                Number = "O-37",
                CurrentShop = new OnlineShop { ShopId = 3737 },
                OldLogistics = new LogisticsResult2(null, null),
                Receiver = new Receiver { Name = "Ann", Street1 = "1 Main St", City = "Berlin", Postcode = "10115", Country = new Country2 { Code = "DE" } },
                Products = new List<LogisticsProduct2> { new LogisticsProduct2 { SkuCode = "SKU-7", TradeNameEn = "Cup", TradeNameCn = "杯子", Quantity = 2, DeclareValue = 3, DeclareWeight = 0.2 } },
            };
            // Apmethod's shipCode is what the parcel sends as apmethod.
            var order = new Etg56Order(source) { Apmethod = new shipType { shipCode = "EUB", shipName = "E邮宝" } };
            // GetUninitializedObject skips the constructor, so no window is made and any field the
            // constructor would set stays at its default.
            var model = (ViewModels)FormatterServices.GetUninitializedObject(typeof(ViewModels));
            model.Account = new LogisticsAccount { AccountId = "user-37", AccountPassword = "pwd-37" };
            // One handler serves both calls, telling them apart by whether the body mentions
            // addParcelService. The forecast reply carries trackingNo LX370 for refNo O-37.
            using (var server = new LocalServer(18037, request => (200, request.Body.Contains("addParcelService")
                ? Soap("addParcelService", "<return><success>true</success><errorCode>0</errorCode></return>")
                : Soap("forecastByRefNoService", "<return><success>true</success><errorCode>0</errorCode><trackingNo>LX370</trackingNo><refNo>O-37</refNo></return>"))))
            {
                // Submit is non-public and takes an Etg56Order, so it is looked up by its exact
                // parameter types and invoked on the model.
                var submitted = (bool)typeof(ViewModels).GetMethod("Submit", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new[] { typeof(Etg56Order) }, null).Invoke(model, new object[] { order });

                // The order's ErrorMessage is shown as the failure text if Submit returns false.
                Assert.True(submitted, order.ErrorMessage);
                var add = XDocument.Parse(server.Received(1).Body).Descendants().Single(e => e.Name.LocalName == "addParcelService");
                // The call's arguments are positional child elements: user id, password, then the
                // parcel element.
                var args = add.Elements().ToArray();
                Assert.Equal("user-37", (string)args[0]);
                Assert.Equal("pwd-37", (string)args[1]);
                Assert.Equal("EUB", (string)args[2].Element("apmethod"));
                Assert.Equal("O-37", (string)args[2].Element("refNo"));
                Assert.Equal("DE", (string)args[2].Element("apdestination"));
                // The item title joins the SKU, the English name and the quantity: SKU-7(Cup)*2.
                Assert.Equal("SKU-7(Cup)*2", (string)args[2].Element("apItemTitle"));
                // The second request's arg2 is the order number the forecast uses to find the
                // parcel.
                Assert.Equal("O-37", (string)XDocument.Parse(server.Received(2).Body).Descendants().Single(e => e.Name.LocalName == "arg2"));
                Assert.Equal("LX370", source.NewLogistics.TrackingNumber);
                Assert.True(order.IsSubmitted);
            }
        }
    }
}
