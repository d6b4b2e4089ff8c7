/*
 * Checks that the tracking query posts the package code as orderNo to /findOrder on a local server
 * at port 18057. The request carries the saved user token and a signature header, and a refusal is
 * thrown as code:message.
 */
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
                // lower-case hex md5 of body + apiKey + apiSecret + timeStamp
                var signed = request.Body + "YOUR_API_KEY" + "YOUR_API_SECRET" + request.Headers["timeStamp"];
                Assert.Equal(BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(signed))).Replace("-", "").ToLowerInvariant(), request.Headers["signature"]);
            }
        }
    }
}
