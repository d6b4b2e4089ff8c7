/*
 * Exercises the Winit carrier classes against a LocalServer on port 18061, which returns a canned
 * JSON reply and records the request it received. The static constructor saves the account values
 * once for the whole class. AssertSigned recomputes the MD5 signature from a recorded call, so a
 * test can check both the action and its signature. One test submits an order through a ViewModel
 * built without its constructor, one queries tracking by outbound order number, and one expects
 * labels to throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.Winit;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.Winit
{
    // The carrier's gateway at Winit:Host (port 18061).
    public class WinitTests
    {
        /// <summary>
        /// Runs once before the first test of the class, so every test sees the same three saved
        /// values: the signature uses the first and third, and the Authorization header carries the
        /// second.
        /// </summary>
        static WinitTests()
        {
            LogisticsClientHelper.Save(LogisticsCompany._wn_Conglomerate, new[] { "appkey61", "auth61", "token61" });
        }

        // The upper-case MD5 the gateway checks: token, the sorted fields of the call, token.
        static void AssertSigned(JObject call)
        {
            // Field names and values are joined in alphabetical order of name: action, app_key,
            // data, format, platform, sign_method, timestamp, version. Only action, data and
            // timestamp come from the call. Because data is re-serialized with JsonConvert, the
            // check matches only if the client serialized it the same way.
            var text = "token61action" + call["action"] + "app_keyappkey61data" + JsonConvert.SerializeObject(call["data"]) + "formatjsonplatformSELLERERPsign_methodmd5timestamp" + call["timestamp"] + "version1.0token61";
            // Each hash byte becomes two upper-case hex digits through X2, so the 16-byte MD5
            // gives a 32-character string compared exactly with sign.
            var md5 = string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("X2")));
            Assert.Equal(md5, (string)call["sign"]);
        }

        [Fact]
        public void Waybill_FromAnOrder_IsASignedOutboundOrder_AndReadsTheOrderNumber()
        {
            var source = new LogisticsOrder2
            {
                Number = "SO-61",
                Receiver = new Receiver { Name = "Ann", Street1 = "1 Main St", City = "Berlin", Province = "BE", Postcode = "10115", Tel = "030", Country = new Country2 { Code = "DE" } },
                OldLogistics = new LogisticsResult2("", "Standard"),
                Products = new List<LogisticsProduct2> { new LogisticsProduct2 { SkuCode = "SKU1", SkuProperties = "red", Quantity = 2 } },
            };
            // The channel's Code, WP-DE, is what the request is expected to carry as deliveryWay.
            var order = new WinitOrder(source, ShopType.Lazada) { Channel = new MyTypes { Name = "DE Standard", Value = "1001", Code = "WP-DE" } };
            // The order window's model without its window, with the warehouse the window would have chosen.
            var model = (ViewModel)FormatterServices.GetUninitializedObject(typeof(ViewModel));
            // GetUninitializedObject runs no constructor, so every field starts at its default.
            // The private _warehouse field is set by reflection because the warehouseCode sent by
            // Submit is expected to come from its Code, DEWH.
            typeof(ViewModel).GetField("_warehouse", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(model, new MyTypes { Name = "DE Warehouse", Value = "W1", Code = "DEWH" });
            // Code "0" with an orderNo is the success reply. Its orderNo WO61 is then expected in
            // both TrackingNumber and PostAccountId.
            using (var server = new LocalServer(18061, "{\"code\":\"0\",\"data\":{\"orderNo\":\"WO61\"}}"))
            {
                Assert.True(model.Submit(order));

                // The recorded body is the whole signed call: action, sign, timestamp and a data
                // object.
                var call = JObject.Parse(server.Received().Body);
                Assert.Equal("wh.outbound.createSubmittedOrder", (string)call["action"]);
                AssertSigned(call);
                var data = call["data"];
                Assert.Equal("SO-61", (string)data["outboundOrderNo"]);
                Assert.Equal("DEWH", (string)data["warehouseCode"]);
                Assert.Equal("WP-DE", (string)data["deliveryWay"]);
                Assert.Equal("SKU1", (string)data["productList"][0]["productSku"]);
                Assert.Equal(2, (int)data["productList"][0]["amount"]);
                // The tracking test below uses this same WO61 as PostAccountId to look the order
                // up.
                Assert.Equal("WO61", source.NewLogistics.TrackingNumber);
                Assert.Equal("WO61", source.NewLogistics.PostAccountId);
            }
        }

        [Fact]
        public void Tracking_AsksForTheOutboundOrder_AndReadsItsTrackingNumber()
        {
            using (var server = new LocalServer(18061, "{\"code\":\"0\",\"data\":{\"list\":[{\"trackingNum\":\"DE61TN\"}]}}"))
            {
                var result = new WinitLogistics().QueryLogisticsInfo(new LogisticsPackage { PostAccountId = "WO61" }, ShopType.Lazada);

                var request = server.Received();
                // The header carries the second saved value, while the body's signature is built
                // from the first and third.
                Assert.Equal("auth61", request.Headers["Authorization"]);
                var call = JObject.Parse(request.Body);
                Assert.Equal("queryOutboundOrder", (string)call["action"]);
                AssertSigned(call);
                // The tracking number is read from trackingNum in the first entry of data.list in
                // the reply.
                Assert.Equal("DE61TN", result.TrackingNumber);
            }
        }

        [Fact]
        public void Labels_AreNotThere()
        {
            Assert.Throws<NotSupportedException>(() => new WinitLogistics().GetPrintLabels(new[] { new LogisticsPackage { PostAccountId = "WO61" } }, ShopType.Lazada));
        }
    }
}
