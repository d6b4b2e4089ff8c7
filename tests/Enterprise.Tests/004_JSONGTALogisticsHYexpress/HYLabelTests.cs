/*
 * Checks that the HY carrier gets a label in two steps. A SOAP ServiceEntrance call with method
 * getnewlabel returns JSON naming a label file URL, and the carrier then downloads that file and
 * returns its bytes.
 */
using System.Linq;
using System.Xml.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.HY_express;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.HYExpress
{
    public class HYLabelTests
    {
        static readonly XNamespace Tempuri = "http://tempuri.org/";

        /// <summary>
        /// Wraps a result string in a SOAP envelope as ServiceEntranceResult, the reply shape the
        /// carrier reads.
        /// </summary>
        static LocalServer.Reply Soap(string result) => new LocalServer.Reply
        {
            ContentType = "text/xml",
            Body = new XElement(XName.Get("Envelope", "http://schemas.xmlsoap.org/soap/envelope/"),
                new XElement(XName.Get("Body", "http://schemas.xmlsoap.org/soap/envelope/"),
                    new XElement(Tempuri + "ServiceEntranceResponse", new XElement(Tempuri + "ServiceEntranceResult", result)))).ToString()
        };

        [Fact]
        public void GetPdfLabel_AsksTheServiceEntranceForTheLabel_AndDownloadsItsFile()
        {
            LogisticsClientHelper.Save(LogisticsCompany.HYExpress, new[] { "token-4", "key-4" });
            // One server answers both steps. Paths ending in .pdf get the label body, and any
            // other request gets the SOAP reply, whose URL points back to this same server.
            using (var server = new LocalServer(18004, request => request.Path.EndsWith(".pdf")
                ? new LocalServer.Reply { Body = "%PDF-label" }
                : Soap("{\"success\":\"1\",\"data\":[{\"lable_file\":\"http://127.0.0.1:18004/labels/R-4.pdf\"}]}")))
            {
                var label = new HYLogistics().GetPdfLabel(new LogisticsPacket { PackageId = "R-4" }, ShopType.Lazada);

                Assert.Equal("%PDF-label", System.Text.Encoding.UTF8.GetString(label));
                var call = XDocument.Parse(server.Received().Body).Descendants(Tempuri + "ServiceEntrance").Single();
                Assert.Equal("token-4", (string)call.Element(Tempuri + "appToken"));
                Assert.Equal("key-4", (string)call.Element(Tempuri + "appKey"));
                Assert.Equal("getnewlabel", (string)call.Element(Tempuri + "serviceMethod"));
                Assert.Equal("R-4", (string)JObject.Parse((string)call.Element(Tempuri + "paramsJson"))["listorder"][0]["reference_no"]);
                // The second request is the download of the path named in lable_file.
                Assert.Equal("/labels/R-4.pdf", server.Received(2).Path);
            }
        }
    }
}
