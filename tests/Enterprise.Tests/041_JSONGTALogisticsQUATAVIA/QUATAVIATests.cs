using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.QUATAVIA;
using Xunit;

namespace Enterprise.Tests.QUATAVIA
{
    // The plug-in's order submission lives in its order window's view model and its tracking query
    // shows a WPF message box, so neither can load under Mono; the label request is built by a
    // method of the carrier class that touches no WPF type.
    public class QUATAVIATests
    {
        [Fact]
        public void LabelRequest_SignsWithTheSavedAccount_AndListsEveryNumber()
        {
            LogisticsClientHelper.Save(LogisticsCompany.QUATAVIA, new[] { "acc-41", "secret-41" });
            new QUATAVIALogistics(LogisticsCompany.QUATAVIA);

            var xml = XElement.Parse((string)typeof(QUATAVIALogistics).GetMethod("getPrintXmlStr", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { new[] { "1098765432", "1098765433" } }));

            // lower-case hex md5 of the request's own date, "&" and the password
            var date = (string)xml.Attribute("Date");
            Assert.Matches(@"^\d{4}-\d{2}-\d{2}$", date);
            Assert.Equal("acc-41", (string)xml.Attribute("Account"));
            var digest = System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(date + "&secret-41"));
            Assert.Equal(string.Concat(digest.Select(b => b.ToString("x2"))), (string)xml.Attribute("Secure"));
            Assert.Equal("2", (string)xml.Attribute("OrderCount"));
            Assert.Equal(new[] { "1098765432", "1098765433" }, xml.Elements("Order").Select(o => (string)o.Attribute("DispatchNumber")));
        }

        [Fact]
        public void SenderCertificate_NamesTheShipperCodePropertyWhenItChanges()
        {
            var sender = new SendCertificateInformation();
            var names = new System.Collections.Generic.List<string>();
            sender.PropertyChanged += (s, e) => names.Add(e.PropertyName);

            sender.J_shippercode = "SC-41";

            Assert.Equal(new[] { "J_shippercode" }, names);
        }
    }
}
