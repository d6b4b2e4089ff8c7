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

            var date = Helper.DateUtcTostring(System.DateTime.UtcNow);
            Assert.Equal("acc-41", (string)xml.Attribute("Account"));
            Assert.Equal(Helper.GenMD5(date + "&secret-41", System.Text.Encoding.UTF8), (string)xml.Attribute("Secure"));
            Assert.Equal("2", (string)xml.Attribute("OrderCount"));
            Assert.Equal(new[] { "1098765432", "1098765433" }, xml.Elements("Order").Select(o => (string)o.Attribute("DispatchNumber")));
        }
    }
}
