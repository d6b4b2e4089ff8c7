/*
 * Drives YLGJ order submission against a LocalServer on port 18066 and confirms that tracking
 * throws NotSupportedException. The ViewModels instance is made without its constructor, and only
 * Account is set. The private Submit(Order) overload is then called by reflection. The account's
 * password is expected as the token header, and the first barCodeList entry's trackCode as the
 * tracking number.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.YLGJ;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.YLGJ
{
    // The carrier's service at YLGJ:Host (port 18066).
    public class YLGJTests
    {
        [Fact]
        public void Waybill_FromAnOrder_SendsTheOrderWithTheAccountToken_AndReadsTheTrackCode()
        {
            var source = new LogisticsOrder2
            {
                Number = "SO-66",
                Receiver = new Receiver { Name = "Ann", Street = "1 Main St", City = "Berlin", Postcode = "10115", Mobile = "0170", Country = new Country2 { Code = "DE" } },
                Products = new List<LogisticsProduct2> { new LogisticsProduct2 { TradeNameEn = "cup", TradeNameCn = "杯子", SkuCode = "SKU1", Quantity = 2, DeclareValue = 3, DeclareWeight = 0.25 } },
            };
            // The channel's second argument, EU01, is expected back as customerProductCode.
            var order = new Order(source) { OrderChannel = new Channel("欧洲专线", "EU01") };
            // The order window's model without its window: the account chosen, as the window has it.
            var model = (ViewModels)FormatterServices.GetUninitializedObject(typeof(ViewModels));
            model.Account = new LogisticsAccount { AccountId = "acc66", AccountPassword = "token-66" };
            // success is the string "True" at both levels of the reply, and barCodeList holds one
            // result per sent order.
            var reply = "{\"success\":\"True\",\"barCodeList\":[{\"success\":\"True\",\"trackCode\":\"YL66DE\",\"prodcutName\":\"欧洲专线\"}]}";
            using (var server = new LocalServer(18066, reply))
            {
                // GetMethod is given the Order parameter type so it picks that non-public
                // overload. Invoke returns object, which is cast to bool.
                Assert.True((bool)typeof(ViewModels).GetMethod("Submit", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new[] { typeof(Order) }, null).Invoke(model, new object[] { order }));

                var request = server.Received();
                Assert.Equal("/api/createOrder", request.Path);
                Assert.Equal("token-66", request.Headers["token"]);
                // The body wraps orders in an array, and only the first entry, for SO-66, is
                // checked.
                var sent = JObject.Parse(request.Body)["orders"][0];
                Assert.Equal("SO-66", (string)sent["customerOrderNum"]);
                Assert.Equal("EU01", (string)sent["customerProductCode"]);
                Assert.Equal("DE", (string)sent["receiverCountryCode"]);
                // goodsName is expected to carry the Chinese trade name, not the English one.
                Assert.Equal("杯子", (string)sent["couponProductList"][0]["goodsName"]);
                // With one product of quantity 2 and DeclareWeight 0.25, totalWight is expected to
                // be 0.25, not 0.5. The comparison is to six decimal places.
                Assert.Equal(0.25, (double)sent["totalWight"], 6);
                Assert.Equal("YL66DE", source.NewLogistics.TrackingNumber);
                Assert.True(order.IsSubmitted);
            }
        }

        [Fact]
        public void Tracking_IsNotThere()
        {
            Assert.Throws<NotSupportedException>(() => new YLGJLogistics().QueryLogisticsInfo(new LogisticsPackage(), ShopType.Lazada));
        }
    }
}
