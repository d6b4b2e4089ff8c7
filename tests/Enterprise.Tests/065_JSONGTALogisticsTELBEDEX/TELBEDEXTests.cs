using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics;
using Xunit;
using LogisticsPlugins = JSON.GTA.LogisticsPlugins;

namespace Enterprise.Tests.TELBEDEX
{
    // The carrier created by the start's plug-in loader; its orders are placed from its order window, which
    // cannot load under Mono.
    public class TELBEDEXTests
    {
        [Fact]
        public void TrackingAndLabels_NoFileHoldsTheirRequests_AreRefusedSayingSo()
        {
            var carrier = (ILogistics2)LogisticsPlugins.Load(AppDomain.CurrentDomain.BaseDirectory, new List<string>())
                .Single(p => p.Company == LogisticsCompany.TELBEDEX).Make();

            Assert.Contains("轨迹", Assert.Throws<NotSupportedException>(() => carrier.QueryLogisticsInfo(new LogisticsPackage(), ShopType.Lazada)).Message);
            Assert.Contains("面单", Assert.Throws<NotSupportedException>(() => carrier.GetPrintLabels(new LogisticsPackage[0], ShopType.Lazada)).Message);
        }
    }
}
