/*
 * Loads the carrier with the plug-in loader from the application base directory and picks the
 * single plug-in for the company. It then checks the tracking query on port 18058. The query sends
 * a JSON uniqueNo body, the saved user token, and a signature over body, key, secret and
 * timeStamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics;
using Xunit;
using LogisticsPlugins = JSON.GTA.LogisticsPlugins;

namespace Enterprise.Tests.TELVEZO
{
    // The carrier's service at TELVEZO:Host (port 18058), created by the start's plug-in loader for the
    // company of its name.
    public class TELVEZOTests
    {
        [Fact]
        public void QueryLogisticsInfo_SendsASignedWaybillQuery_AndGivesTheServicesMessage()
        {
            LogisticsClientHelper.Save(LogisticsCompany.TELVEZO, new[] { "user-58" });
            var carrier = (ILogistics2)LogisticsPlugins.Load(AppDomain.CurrentDomain.BaseDirectory, new List<string>())
                .Single(p => p.Company == LogisticsCompany.TELVEZO).Make();
            using (var server = new LocalServer(18058, "{\"code\":\"1002\",\"msg\":\"运单不存在\"}"))
            {
                var error = Assert.Throws<Exception>(() => carrier.QueryLogisticsInfo(new LogisticsPackage { PackageCode = "P-58" }, ShopType.Lazada));

                // Only the msg text is expected as the exception message, without the code 1002
                // that the STGJ carrier prefixes.
                Assert.Equal("运单不存在", error.Message);
                var request = server.Received();
                Assert.Equal("/woms/waybillNo/query", request.Path);
                Assert.Equal("{\"uniqueNo\":\"P-58\"}", request.Body);
                Assert.Equal("user-58", request.Headers["userToken"]);
                // Rebuilt from the body as sent and the request's own timeStamp header, so the
                // check holds for any call time.
                var signed = request.Body + "YOUR_API_KEY" + "YOUR_API_SECRET" + request.Headers["timeStamp"];
                Assert.Equal(BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(signed))).Replace("-", "").ToLowerInvariant(), request.Headers["signature"]);
            }
        }
    }
}
