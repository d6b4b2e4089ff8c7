using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.Calrevia;
using Xunit;

namespace Enterprise.Tests.Calrevia
{
    // The carrier's WCF service at Calrevia:Host (port 18032).
    public class CalreviaTests
    {
        static readonly XNamespace Contract = "http://schemas.datacontract.org/2004/07/JSON.GTA.Logistics.Calrevia.Service";

        static LocalServer Service(string operation, string result)
        {
            var answer = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><" + operation + "Response xmlns=\"http://tempuri.org/\"><" + operation + "Result xmlns:a=\""
                + Contract.NamespaceName + "\" xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\">" + result + "</" + operation + "Result></" + operation + "Response></s:Body></s:Envelope>";
            return new LocalServer(18032, request => new LocalServer.Reply { Body = answer, ContentType = "text/xml" });
        }

        // The carrier class implements a WPF-typed interface (ILogistics4) and cannot load under Mono, so the
        // waybill is made of the order model it builds, sent through the service client it creates.
        [Fact]
        public void Waybill_OrderModel_TakesReceiverAndTaxNumberByKind_AndTheServiceAnswersTheNumber()
        {
            var source = new LogisticsOrder2
            {
                Number = "SO-32",
                CurrentShop = new OnlineShop { ShopId = 3232 },
                Receiver = new Receiver { Name = "Ann", Street = "1 Main St", City = "Berlin", Postcode = "10115", Tel = "030", Country = new Country2 { Code = "DE" } },
                OldLogistics = new LogisticsResult2("OLD32", "Standard"),
                AlreadyTaxedType = EUOrderType.Others,
                IossNum = "IM32",
                DutyCpf = "CPF32",
                Products = new List<LogisticsProduct2> { new LogisticsProduct2 { TradeNameEn = "cup", SkuCode = "SKU1", Quantity = 2, DeclareValue = 3, DeclareWeight = 0.25 } },
            };
            var order = new CalreviaOrder(source);
            Assert.Equal("IM32", order.Duty);
            Assert.Equal(0.2, order.DeclareWeight);
            source.AlreadyTaxedType = EUOrderType.obvioustax;
            order.Reset();
            Assert.Equal("", order.Duty);
            using (var server = Service("CreateOrder", "<a:PostAccountId>PA32</a:PostAccountId><a:TrackingNumber>CV32DE</a:TrackingNumber>"))
            {
                var result = Helper.Create().CreateOrder(3201, "key32", new JSON.GTA.Logistics.Calrevia.Service.LogisticsOrder { OrderId = order.TrackNum, Name = order.Contact, Country = order.Country, TaxID = order.Duty });

                var request = server.Received();
                Assert.Equal("/LogisticsService.svc", request.Path);
                var call = XDocument.Parse(request.Body).Descendants(XName.Get("CreateOrder", "http://tempuri.org/")).Single();
                Assert.Equal("3201", (string)call.Element(XName.Get("customerId", "http://tempuri.org/")));
                Assert.Equal("OLD32", (string)call.Element(XName.Get("order", "http://tempuri.org/")).Element(Contract + "OrderId"));
                Assert.Equal("CV32DE", result.TrackingNumber);
                Assert.Equal("PA32", result.PostAccountId);
            }
        }
    }
}
