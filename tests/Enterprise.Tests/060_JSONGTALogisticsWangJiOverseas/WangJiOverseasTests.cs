using System;
using System.Collections.Generic;
using System.Linq;
using LogisticsPlugins = JSON.GTA.LogisticsPlugins;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics;
using Helper = JSON.GTA.Logistics.WangJiOverseas.Helper;
using Xunit;

namespace Enterprise.Tests.WangJiOverseas
{
    // The carrier at WangJiOverseas:Host (port 18060), created by the start's plug-in loader.
    public class WangJiOverseasTests
    {
        [Fact]
        public void QueryLogisticsInfo_SendsTheSavedAccessToken_AndReadsTheTrackCode()
        {
            LogisticsClientHelper.Save(LogisticsCompany.Wangji_Overseas, new[] { "refresh-60", "access-60" });
            Helper.Account = null;
            var carrier = (ILogistics2)LogisticsPlugins.Load(AppDomain.CurrentDomain.BaseDirectory, new List<string>())
                .Single(p => p.Company == LogisticsCompany.WangJiOverseas).Make();
            using (var server = new LocalServer(18060, "{\"meta\":{\"success\":true,\"code\":\"0\"},\"data\":{\"trackCode\":\"WJ0001\"}}"))
            {
                var result = carrier.QueryLogisticsInfo(new LogisticsPackage { PostAccountId = "77", ActualCarrier = "WJ" }, ShopType.Lazada);

                var request = server.Received();
                Assert.Equal("/api/public/getServerProvider/77", request.Path);
                Assert.Equal("access-60", request.Headers["access_token"]);
                Assert.Equal("WJ0001", result.TrackingNumber);
                Assert.Equal("WJ", result.ActualCarrier);
            }
        }

        [Fact]
        public void QueryLogisticsInfo_AFailedMeta_GivesTheServersMessage()
        {
            LogisticsClientHelper.Save(LogisticsCompany.Wangji_Overseas, new[] { "refresh-60", "access-60" });
            Helper.Account = null;
            var carrier = (ILogistics2)LogisticsPlugins.Load(AppDomain.CurrentDomain.BaseDirectory, new List<string>())
                .Single(p => p.Company == LogisticsCompany.WangJiOverseas).Make();
            using (new LocalServer(18060, "{\"meta\":{\"success\":false,\"code\":\"401\",\"message\":\"token expired\"}}"))
            {
                var error = Assert.Throws<Exception>(() => carrier.QueryLogisticsInfo(new LogisticsPackage { PostAccountId = "77" }, ShopType.Lazada));

                Assert.Equal("token expired", error.Message);
            }
        }

        // Once for the carriers whose files hold no create-order request: the submit is refused, saying so.
        [Fact]
        public void CreateOrder_NoFileHoldsTheRequest_IsRefusedSayingWhatIsMissing()
        {
            var error = Assert.Throws<NotSupportedException>(() => Helper.CreateOrder(null));

            Assert.Contains("创建运单", error.Message);
        }
    }
}
