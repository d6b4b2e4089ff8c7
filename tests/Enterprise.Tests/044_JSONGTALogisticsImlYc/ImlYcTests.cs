/*
 * Checks the IMLLOCA label request against a local SOAP server on port 18044. The carrier wraps a
 * service name and JSON parameters in a callService element. It reports a failed reply by throwing
 * with the reply's error code and message. The static constructor saves the token and key once for
 * the class.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.ImlYc;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.ImlYc
{
    // The IMLLOCA service at ImlYc:IMLLOCA (port 18044). The tracking query shows a WPF message box and the
    // waybill is built by the order window's view model, which holds its window: neither loads under Mono.
    public class ImlYcTests
    {
        /// <summary>
        /// The namespace of the callService element that Call looks for.
        /// </summary>
        static readonly XNamespace Ns = "http://www.example.org/Ec/";

        static ImlYcTests()
        {
            LogisticsClientHelper.Save(LogisticsCompany.IMLLOCA, new[] { "token-44", "key-44" });
        }

        /// <summary>
        /// Escapes the JSON so it can sit as text inside the response element.
        /// </summary>
        static string Answer(string json) =>
            "<SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\"><SOAP-ENV:Body><response>" + System.Security.SecurityElement.Escape(json) + "</response></SOAP-ENV:Body></SOAP-ENV:Envelope>";

        /// <summary>
        /// Single throws unless the body holds exactly one callService element.
        /// </summary>
        static XElement Call(LocalServer.Request request) => XElement.Parse(request.Body).Descendants(Ns + "callService").Single();

        [Fact]
        public void GetPdfLabel_AsksForThePackage_AndReportsTheCarrierError()
        {
            var carrier = new ImlYcLogistics(LogisticsCompany.IMLLOCA);
            using (var server = new LocalServer(18044, Answer("{\"ask\":\"Failure\",\"Error\":{\"errCode\":\"E1\",\"errMessage\":\"no such order\"}}")))
            {
                var error = Assert.Throws<Exception>(() => carrier.GetPdfLabel(new LogisticsPacket { PackageId = "OC-1" }, ShopType.Lazada));

                // The reply's errCode and errMessage are joined as code:E1,message:no such order.
                Assert.Equal("code:E1,message:no such order", error.Message);
                var call = Call(server.Received());
                Assert.Equal("batchGetLabel", (string)call.Element("service"));
                // The package id goes as the first entry of codes in paramsJson.
                Assert.Equal("OC-1", (string)JObject.Parse((string)call.Element("paramsJson"))["codes"][0]);
            }
        }
    }
}
