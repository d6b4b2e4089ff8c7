/*
 * Exercises the DHL plug-in against a local HTTP server on port 18034. Each carrier test saves the
 * six account values and has the plug-in loader build the carrier. It then books an order, reads a
 * refusal or queries tracking, and checks both the request the server received and what was
 * written back onto the order. Booking takes its pickup, sender and return names from addresses
 * written through Helper.WriteAddess, and its token and identifiers from the saved account, so
 * those writes must come before Booking.Submit. The last test builds an order on its own, with no
 * server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.DHL;
using Newtonsoft.Json.Linq;
using Xunit;
using Helper = JSON.GTA.Logistics.DHL.Helper;
using LogisticsPlugins = JSON.GTA.LogisticsPlugins;

namespace Enterprise.Tests.DHL
{
    // The carrier at DHL:Host and DHL:SubmitUri (port 18034), created by the start's plug-in loader for the
    // company of its name, with its six saved account values.
    public class DHLTests
    {
        /// <summary>
        /// Saves the six account values by position and returns the DHL plug-in's carrier. Single
        /// throws unless exactly one loaded plug-in is for DHL, and the cast throws if the made
        /// carrier is not an ILogistics2. The tests read values back out of the requests: the
        /// token, sold-to, pickup and ship values from the booking, and the first value as apiKey
        /// in the query.
        /// </summary>
        private static ILogistics2 Carrier()
        {
            LogisticsClientHelper.Save(LogisticsCompany.DHL, new[] { "key-34", "pwd-34", "token-34", "sold-34", "pick-34", "ship-34" });
            return (ILogistics2)LogisticsPlugins.Load(AppDomain.CurrentDomain.BaseDirectory, new List<string>())
                .Single(p => p.Company == LogisticsCompany.DHL).Make();
        }

        [Fact]
        public void Booking_SendsTheShipmentWithAccountAddressesAndGoods_AndKeepsTheNumbers()
        {
            // Called for its effects: the saved account values are what Booking.Submit puts into
            // the request, and the returned carrier is not used.
            Carrier();
            // The role name decides which part of the booking each address fills: pickup goes to
            // pickup_address, sender to sender_information and return to the label's
            // return_address.
            Helper.WriteAddess(new SendAddressInfo { Name = "Li", StreetAddress = "1 Nanshan Rd", City = "Shenzhen", CountryCode = "CN" }, "sender");
            Helper.WriteAddess(new SendAddressInfo { Name = "Depot", City = "Shenzhen", CountryCode = "CN" }, "pickup");
            Helper.WriteAddess(new SendAddressInfo { Name = "Returns", City = "Dongguan", CountryCode = "CN" }, "return");
            var source = new LogisticsOrder2
            {
                Number = "SO-34",
                Receiver = new Receiver { Name = "Ann", Street = "1 Main St", City = "Paris", Postcode = "75001", Mobile = "0612345678", Country = new Country2 { Code = "FR" } },
                OldLogistics = new LogisticsResult2("", "Standard"),
                Products = new List<LogisticsProduct2> { new LogisticsProduct2 { TradeNameEn = "cup", TradeNameCn = "杯子", SkuCode = "SKU1", Quantity = 2, DeclareValue = 3, DeclareWeight = 0.2 } },
            };
            // The channel's second argument is sent as service_code (PDO), and
            // ContentIndicators[2] is sent as content_indicator 04.
            var order = new Order(source) { OrderChannel = new Channel("Parcel Direct", "PDO"), ContentIndicator = Order.ContentIndicators[2] };
            // The reply's first label carries the numbers the order keeps: deliveryConfirmationNo
            // becomes the tracking number and shipmentID becomes the PostAccountId.
            using (var server = new LocalServer(18034, "{\"labelResponse\":{\"bd\":{\"responseStatus\":{\"code\":\"200\"},\"labels\":[{\"deliveryConfirmationNo\":\"DC0001\",\"shipmentID\":\"SH0001\"}]}}}"))
            {
                Booking.Submit(order);

                var request = server.Received();
                var booking = JObject.Parse(request.Body)["shipment_bookRequest"];
                var label = booking["pickup_booking"]["consolidation_booking"][0];
                Assert.Equal("/booking", request.Path);
                Assert.Equal("token-34", (string)booking["header"]["authentication_token"]);
                Assert.Equal("sold-34", (string)booking["pickup_booking"]["sold_to_account_number"]);
                Assert.Equal("pick-34", (string)booking["pickup_booking"]["pickup_identifier"]);
                Assert.Equal("Depot", (string)booking["pickup_booking"]["pickup_address"]["full_name"]);
                Assert.Equal("Li", (string)booking["pickup_booking"]["sender_information"]["full_name"]);
                Assert.Equal("Returns", (string)label["return_address"]["full_name"]);
                Assert.Equal("Ann", (string)label["address"]["full_name"]);
                // piece_identifier is the sixth account value followed by the order number:
                // ship-34 plus SO-34.
                Assert.Equal("ship-34SO-34", (string)label["piece_identifier"]);
                Assert.Equal("PDO", (string)label["service_code"]);
                Assert.Equal("04", (string)label["content_indicator"]);
                Assert.Equal("SKU1", (string)label["item"][0]["sku"]);
                // No incoterm is set on the order, so DDU is the value the plug-in sends by
                // itself.
                Assert.Equal("DDU", (string)label["incoterm_code"]);
                // The gross weight is the goods' total weight scaled by 1000: 2 pieces × 0.2 =
                // 0.4, sent as 400.
                Assert.Equal(400, (int)label["gross_weight"]);
                Assert.True(order.IsSubmitted);
                Assert.Equal("DC0001", source.NewLogistics.TrackingNumber);
                Assert.Equal("SH0001", source.NewLogistics.PostAccountId);
            }
        }

        [Fact]
        public void Booking_ARefusal_GivesTheStatusMessageAndDetails()
        {
            Carrier();
            var source = new LogisticsOrder2
            {
                Number = "SO-35",
                Receiver = new Receiver { Name = "Ann", Country = new Country2 { Code = "FR" } },
                OldLogistics = new LogisticsResult2("", "Standard"),
                Products = new List<LogisticsProduct2> { new LogisticsProduct2 { SkuCode = "SKU1", Quantity = 1 } },
            };
            var order = new Order(source);
            // A 400 responseStatus is a refusal. The exception joins message and the one
            // messageDetail with a semicolon, and the order stays unsubmitted.
            using (new LocalServer(18034, "{\"labelResponse\":{\"bd\":{\"responseStatus\":{\"code\":\"400\",\"message\":\"Invalid\",\"messageDetails\":[{\"messageDetail\":\"service code missing\"}]}}}}"))
            {
                var error = Assert.Throws<Exception>(() => Booking.Submit(order));

                Assert.Equal("Invalid;service code missing", error.Message);
                Assert.False(order.IsSubmitted);
            }
        }

        [Fact]
        public void QueryLogisticsInfo_PostsTheApiKeyAndPackage_AndGivesTheServicesMessage()
        {
            var carrier = Carrier();
            using (var server = new LocalServer(18034, "{\"status\":\"404\",\"msg\":\"not found\"}"))
            {
                // The query posts a form to /waybill/searchWaybill with apiKey set to the first
                // saved account value, type 2 and id set to the package code. The reply's status
                // 404 makes it throw with msg as the text.
                var error = Assert.Throws<Exception>(() => carrier.QueryLogisticsInfo(new LogisticsPackage { PackageCode = "P-34" }, ShopType.Lazada));

                Assert.Equal("not found", error.Message);
                var request = server.Received();
                Assert.Equal("/waybill/searchWaybill", request.Path);
                Assert.Equal("key-34", request.Form["apiKey"]);
                Assert.Equal("2", request.Form["type"]);
                Assert.Equal("P-34", request.Form["id"]);
            }
        }

        [Fact]
        public void Order_FromASourceWithNoProductList_BuildsAndValidates()
        {
            // The order is built with no Products list and no OrderChannel. ContainProduct comes
            // out empty rather than throwing, and Error holds the Chinese message that the
            // logistics method may not be empty.
            var order = new Order(new LogisticsOrder2 { Number = "SO-36", Receiver = new Receiver { Name = "Ann", Country = new Country2 { Code = "FR" } }, OldLogistics = new LogisticsResult2("", "Standard") });

            Assert.Empty(order.ContainProduct);
            Assert.Equal("物流方式不能为空", order.Error);
        }
    }
}
