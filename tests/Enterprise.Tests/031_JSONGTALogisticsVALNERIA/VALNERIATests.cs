using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics;
using Xunit;
using LogisticsPlugins = JSON.GTA.LogisticsPlugins;

namespace Enterprise.Tests.VALNERIA
{
    // The carrier's warehouse service at VALNERIA:Host (port 18031), created by the start's plug-in loader
    // for the company of its name.
    public class VALNERIATests
    {
        [Fact]
        public void QueryLogisticsInfo_PostsGetTrackNoWithTheApiKey_AndGivesTheServicesMessage()
        {
            // The key saved here is the one the request below must carry as appToken.
            LogisticsClientHelper.Save(LogisticsCompany.VALNERIA, new[] { "key-31" });
            // Plug-ins are read from the test's base folder; the one for this company is made and
            // cast to ILogistics2.
            var carrier = (ILogistics2)LogisticsPlugins.Load(AppDomain.CurrentDomain.BaseDirectory, new List<string>())
                .Single(p => p.Company == LogisticsCompany.VALNERIA).Make();
            using (var server = new LocalServer(18031, "{\"success\":\"0\",\"cnmessage\":\"单号不存在\"}"))
            {
                // A success of "0" counts as failure, and the exception carries cnmessage as its
                // message.
                var error = Assert.Throws<Exception>(() => carrier.QueryLogisticsInfo(new LogisticsPackage { PostAccountId = "SN-31" }, ShopType.Lazada));

                Assert.Equal("单号不存在", error.Message);
                var form = server.Received().Form;
                Assert.Equal("key-31", form["appToken"]);
                Assert.Equal("GetTrackNo", form["serviceMethod"]);
                // The package's PostAccountId goes out as serial_no in the JSON parameters.
                Assert.Equal("{\"serial_no\":\"SN-31\"}", form["paramsJson"]);
            }
        }
    }
}
