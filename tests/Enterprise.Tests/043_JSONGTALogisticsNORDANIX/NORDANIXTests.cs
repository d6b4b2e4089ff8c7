/*
 * Runs the NORDANIX plug-in against a local server on port 18043. In each flow here the carrier
 * first fetches a token from /auth/token and then makes the real call, so the call under test is
 * the second request received. Waybills go through the order window's non-public Submit on a model
 * made without its constructor, signed with the token and the app secret. Labels go through
 * Helper.GetLabelUrl. The static constructor saves the account once for every test in the class.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.NORDANIX;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.NORDANIX
{
    // The carrier's host, token and label addresses by setting (port 18043).
    public class NORDANIXTests
    {
        /// <summary>
        /// The token reply shared by all the tests: ack true with token T43, which the waybill
        /// signature includes.
        /// </summary>
        const string Token = "{\"body\":{\"ack\":true,\"coid\":\"C43\",\"token\":\"T43\"}}";

        static NORDANIXTests()
        {
            // The saved values are, by position, app key, app secret and coid. The token request
            // sends the first two, and the label request sends C43 as coid.
            LogisticsClientHelper.Save(LogisticsCompany.NORDANIX, new[] { "key43", "secret43", "C43" });
        }

        // The timestamp the token header carries, read back as the carrier reads it.
        static string TimestampOf(string tokenHeader)
        {
            // The header's Base64 text has some letters replaced by symbols. This maps -, #, ^ and
            // $ back to a, c, x and M before decoding, then reads timestamp from the JSON.
            var json = Encoding.UTF8.GetString(Convert.FromBase64String(tokenHeader.Replace("-", "a").Replace("#", "c").Replace("^", "x").Replace("$", "M")));
            return JObject.Parse(json).Value<string>("timestamp");
        }

        [Fact]
        public void Waybill_FromAnOrder_IsSignedWithTheFreshToken_AndReadsTheNumbers()
        {
            var source = new LogisticsOrder2
            {
                Number = "SO-43",
                Receiver = new Receiver { Name = "Ann", Street = "1 Main St", City = "Berlin", Postcode = "10115", Mobile = "0170", Country = new Country2 { Code = "DE" } },
                Products = new List<LogisticsProduct2> { new LogisticsProduct2 { TradeNameEn = "cup", TradeNameCn = "杯子", SkuCode = "SKU1", Quantity = 2, DeclareValue = 3, DeclareWeight = 0.25 } },
            };
            // The channel's second argument is sent as hubInCode.
            var order = new Order(source) { OrderChannel = new Channel("欧洲小包", "HUB7") };
            // The order window's model without its window, its sender read as the window reads it.
            var model = (ViewModels)FormatterServices.GetUninitializedObject(typeof(ViewModels));
            // Loads the sender address into the model; Submit is called after it.
            model.RefreAddress();
            using (var server = new LocalServer(18043, request => (200, request.Path == "/auth/token" ? Token : "{\"result_code\":\"0\",\"body\":{\"refno\":\"NX43DE\",\"orderId\":\"O43\"}}")))
            {
                var submit = typeof(ViewModels).GetMethod("Submit", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(Order) }, null);
                Assert.True((bool)submit.Invoke(model, new object[] { order }));

                // The first request is the token fetch, with the app key and secret in its query
                // string.
                Assert.Equal("appKey=key43&appSecret=secret43", server.Received(1).QueryString);
                var request = server.Received(2);
                Assert.Equal("/api/order/createOrder", request.Path);
                var body1 = request.Form["body1"];
                var sent = JObject.Parse(body1);
                Assert.Equal("SO-43", (string)sent["referenceno"]);
                Assert.Equal("HUB7", (string)sent["hubInCode"]);
                Assert.Equal("DE", (string)sent["reCountryCode"]);
                // The weight is the goods' total, 2 pieces × 0.25 = 0.5, compared to six places.
                Assert.Equal(0.5, (double)sent["weig"], 6);
                // descrName takes the product's Chinese trade name.
                Assert.Equal("杯子", (string)sent["invoice"][0]["descrName"]);
                // The signature is recomputed from this timestamp because the carrier sets the
                // timestamp at send time.
                var timestamp = TimestampOf(request.Headers["token"]);
                // The carrier's rule: upper-case MD5 of the Base64 of the parameters in key order, then the app secret.
                var signed = Convert.ToBase64String(Encoding.UTF8.GetBytes("body1=" + body1 + "&nonce=slnkda&timestamp=" + timestamp + "&token=T43&version=1.0")) + "secret43";
                // BitConverter gives upper-case hex with dashes; removing the dashes gives the
                // form expected in the sign header.
                Assert.Equal(BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(signed))).Replace("-", ""), request.Headers["sign"]);
                // refno is kept as the tracking number and orderId as PostAccountId.
                Assert.Equal("NX43DE", source.NewLogistics.TrackingNumber);
                Assert.Equal("O43", source.NewLogistics.PostAccountId);
            }
        }

        [Fact]
        public void Waybill_KeepsAnAmpersandInTheAddress()
        {
            var source = new LogisticsOrder2
            {
                Number = "SO-44",
                Receiver = new Receiver { Name = "Ann", Street = "Flat 2 & 3 Main St", City = "Berlin", Postcode = "10115", Mobile = "0170", Country = new Country2 { Code = "DE" } },
                Products = new List<LogisticsProduct2> { new LogisticsProduct2 { TradeNameEn = "cup", TradeNameCn = "杯子", SkuCode = "SKU1", Quantity = 1, DeclareValue = 3, DeclareWeight = 0.25 } },
            };
            var order = new Order(source) { OrderChannel = new Channel("欧洲小包", "HUB7") };
            var model = (ViewModels)FormatterServices.GetUninitializedObject(typeof(ViewModels));
            model.RefreAddress();
            using (var server = new LocalServer(18043, request => (200, request.Path == "/auth/token" ? Token : "{\"result_code\":\"0\",\"body\":{\"refno\":\"NX44DE\",\"orderId\":\"O44\"}}")))
            {
                var submit = typeof(ViewModels).GetMethod("Submit", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(Order) }, null);
                Assert.True((bool)submit.Invoke(model, new object[] { order }));

                var sent = JObject.Parse(server.Received(2).Form["body1"]);
                // The & in the street comes through whole inside body1, so the form field is not
                // cut at it.
                Assert.Equal("Flat 2 & 3 Main St", (string)sent["reAddr"]);
            }
        }

        [Fact]
        public void Label_AsksForTheOrders_AndReadsTheLabelAddress()
        {
            using (var server = new LocalServer(18043, request => (200, request.Path == "/auth/token" ? Token : "{\"result_code\":\"0\",\"body\":{\"labelUrl\":\"http://labels/O43.pdf\"}}")))
            {
                // GetLabelUrl is static and needs no order window; it returns labelUrl from the
                // reply to the second request.
                Assert.Equal("http://labels/O43.pdf", Helper.GetLabelUrl(new[] { "O43", "O44" }));

                var request = server.Received(2);
                Assert.Equal("/api/order/printLabel", request.Path);
                // The ids go as one comma-joined orderId, together with the saved coid and an
                // empty printType.
                Assert.Equal("coid=C43&orderId=O43,O44&printType=", request.Body);
            }
        }
    }
}
