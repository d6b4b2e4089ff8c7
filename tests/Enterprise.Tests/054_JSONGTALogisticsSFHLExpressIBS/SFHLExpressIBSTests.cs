/*
 * Tests the view model's order submit against a local SOAP service on port 18054. The request
 * wraps an order XML, Base64-encoded, in a data element, next to the customer code and a
 * validateStr signature. The test unpacks that XML, recomputes the signature with the saved check
 * word, and reads attributes of the Order and Cargo elements. The reply's mailNo lands on the
 * source order. Tracking and label calls throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.SFHLExpressIBS;
using Xunit;

namespace Enterprise.Tests.SFHLExpressIBS
{
    // The SF order service at SFHLExpressIBS:Host (port 18054).
    public class SFHLExpressIBSTests
    {
        /// <summary>
        /// Builds the SOAP reply around the service's answer. The answer is escaped so that it
        /// travels as text inside the Return element rather than as child elements.
        /// </summary>
        static string Soap(string reply)
        {
            return "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><ns2:sfexpressServiceResponse xmlns:ns2=\"http://impl.server.order.services.wbs.osms.sf.com/\"><Return>"
                + SecurityElement.Escape(reply) + "</Return></ns2:sfexpressServiceResponse></soap:Body></soap:Envelope>";
        }

        [Fact]
        public void Waybill_FromAnOrder_PostsTheSignedOrderXml_AndReadsTheMailNumber()
        {
            // The three saved values are the customer code, the check word that enters the
            // signature, and the value expected in the custid attribute.
            LogisticsClientHelper.Save(LogisticsCompany.顺丰国际ibs, new[] { "CUST54", "key54", "7550054" });
            var source = new LogisticsOrder2
            {
                Number = "SO-54",
                Receiver = new Receiver { Name = "Ann", Street = "1 Main St", City = "Berlin", Postcode = "10115", Tel = "030", Country = new Country2 { Code = "DE" } },
                Products = new List<LogisticsProduct2> { new LogisticsProduct2 { TradeNameEn = "cup", Quantity = 2, DeclareValue = 3, DeclareWeight = 0.25 } },
            };
            // The model takes the orders and the shop type. Its Sender is filled in before
            // submitting, and Orders[0] is the wrapper for the single source order.
            var model = new ViewModels(new ReadOnlyCollection<LogisticsOrder2>(new[] { source }), ShopType.Lazada);
            model.Sender.SendCity = "Shenzhen";
            model.Sender.SendPostCode = "518000";
            var order = model.Orders[0];
            var reply = Soap("<Response service=\"OrderService\"><Head>OK</Head><Body><OrderResponse><orderid>SO-54</orderid><mailNo>SF5400001</mailNo></OrderResponse></Body></Response>");
            using (var server = new LocalServer(18054, reply))
            {
                Assert.True(model.Submit(order));

                var request = server.Received();
                Assert.Equal("/osms/services/OrderWebService", request.Path);
                var envelope = new XmlDocument();
                // The request names its encoding as "utf - 8", and the test rewrites it to utf-8
                // before loading the envelope.
                envelope.LoadXml(request.Body.Replace("utf - 8", "utf-8"));
                // The data element holds the order XML as Base64 of its UTF-8 bytes.
                var xml = Encoding.UTF8.GetString(Convert.FromBase64String(envelope.GetElementsByTagName("data")[0].InnerText));
                Assert.Equal("CUST54", envelope.GetElementsByTagName("customerCode")[0].InnerText);
                // SF's rule: the Base64 of the lower-case hex MD5 of the order XML and the check word.
                var digest = BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(xml + "key54"))).Replace("-", "").ToLowerInvariant();
                Assert.Equal(Convert.ToBase64String(Encoding.UTF8.GetBytes(digest)), envelope.GetElementsByTagName("validateStr")[0].InnerText);
                var data = new XmlDocument();
                data.LoadXml(xml);
                var sent = (XmlElement)data.GetElementsByTagName("Order")[0];
                Assert.Equal("SO-54", sent.GetAttribute("reference_no1"));
                // j_city comes from the model's Sender, Shenzhen, not from the receiver's Berlin.
                Assert.Equal("Shenzhen", sent.GetAttribute("j_city"));
                Assert.Equal("DE", sent.GetAttribute("d_country"));
                Assert.Equal("7550054", sent.GetAttribute("custid"));
                // total_value is quantity times declared value: 2 × 3 = 6.
                Assert.Equal("6", sent.GetAttribute("total_value"));
                Assert.Equal("2", ((XmlElement)data.GetElementsByTagName("Cargo")[0]).GetAttribute("count"));
                Assert.Equal("SF5400001", source.NewLogistics.TrackingNumber);
                // Besides writing the mail number back, a successful submit marks the wrapper as
                // submitted.
                Assert.True(order.IsSubmitted);
            }
        }

        [Fact]
        public void TrackingAndLabels_AreNotThere()
        {
            // No local server is started, because both calls are expected to throw
            // NotSupportedException.
            var carrier = new SFHLExpressIBSLogistics();

            Assert.Throws<NotSupportedException>(() => carrier.QueryLogisticsInfo(new LogisticsPackage(), ShopType.Lazada));
            Assert.Throws<NotSupportedException>(() => carrier.GetPrintLabels(new LogisticsPackage[0], ShopType.Lazada));
        }
    }
}
