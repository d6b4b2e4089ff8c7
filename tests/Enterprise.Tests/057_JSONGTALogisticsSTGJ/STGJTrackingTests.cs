using System;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.STGJ;
using Xunit;

namespace Enterprise.Tests.STGJ
{
    public class STGJTrackingTests
    {
        [Fact]
        public void QueryLogisticsInfo_SendsSignedFindOrder_AndReportsRefusal()
        {
            LogisticsClientHelper.Save(LogisticsCompany.STJKJYXGS, new[] { "user-token" });
            var carrier = new STGJLogistics(LogisticsCompany.STJKJYXGS);
            using (var server = new LocalServer(18057, "{\"code\":\"1001\",\"message\":\"订单不存在\"}"))
            {
                var error = Assert.Throws<Exception>(() => carrier.QueryLogisticsInfo(new LogisticsPackage { PackageCode = "P-1" }, ShopType.Lazada));

                Assert.Equal("1001:订单不存在", error.Message);
                var request = server.Received();
                Assert.Equal("/findOrder", request.Path);
                Assert.Equal("{\"orderNo\":\"P-1\"}", request.Body);
                Assert.Equal("user-token", request.Headers["userToken"]);
                Assert.Equal(Helper.Md5Convert(request.Body + Helper.apiKey + Helper.apiSecret + request.Headers["timeStamp"]), request.Headers["signature"]);
            }
        }
    }
}
