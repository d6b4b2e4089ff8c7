/*
 * Checks SYBERIXLogistics' two-step tracking query. It first posts to get-token with the account
 * name and sign, then posts a getLabel request with the returned token as accessKey.
 * LocalServer.InTurn answers requests in arrival order: the first reply supplies tok-1, and the
 * second, with ret 1, makes the query throw with its msg. The second test saves accounts for two
 * companies and makes a second carrier, to show that the first carrier still sends its own
 * account.
 */
using System;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.SYBERIX;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.SYBERIX
{
    public class SYBERIXTrackingTests
    {
        [Fact]
        public void QueryLogisticsInfo_GetsATokenThenAsksForTheLabel_AndReportsRefusal()
        {
            LogisticsClientHelper.Save(LogisticsCompany.EIK, new[] { "nick-1", "secret-1" });
            var carrier = new SYBERIXLogistics(LogisticsCompany.EIK);
            // Received(1) and Received(2) below count from 1 in arrival order, matching the token
            // reply and then the label reply.
            using (var server = LocalServer.InTurn(18068, "{\"ret\":\"0\",\"data\":\"tok-1\"}", "{\"ret\":\"1\",\"msg\":\"no label yet\"}"))
            {
                var error = Assert.Throws<Exception>(() => carrier.QueryLogisticsInfo(new LogisticsPackage { PostAccountId = "SY-7" }, ShopType.Lazada));

                // The exception message is the reply's msg exactly, with nothing added.
                Assert.Equal("no label yet", error.Message);
                var token = JObject.Parse(server.Received(1).Body);
                Assert.Equal("/default/api/get-token", server.Received(1).Path);
                Assert.Equal("nick-1", (string)token["name"]);
                Assert.Equal("c2VjcmV0LTE%3D", (string)token["sign"]); // Base64 of the secret, URL-encoded
                var label = JObject.Parse(server.Received(2).Body);
                Assert.Equal("/default/api/rto-do", server.Received(2).Path);
                Assert.Equal("getLabel", (string)label["type"]);
                Assert.Equal("tok-1", (string)label["accessKey"]);
                Assert.Equal("SY-7", (string)label["identity"]);
            }
        }

        [Fact]
        public void QueryLogisticsInfo_UsesItsOwnCompanyAccount_AfterACarrierForAnotherCompanyIsMade()
        {
            LogisticsClientHelper.Save(LogisticsCompany.EIK, new[] { "nick-1", "secret-1" });
            LogisticsClientHelper.Save(LogisticsCompany.EXPEDM, new[] { "nick-2", "secret-2" });
            var carrier = new SYBERIXLogistics(LogisticsCompany.EIK);
            // Constructing a carrier for EXPEDM must not change what the EIK carrier sends. nick-2
            // in either request would fail the asserts below.
            new SYBERIXLogistics(LogisticsCompany.EXPEDM);
            using (var server = LocalServer.InTurn(18068, "{\"ret\":\"0\",\"data\":\"tok-1\"}", "{\"ret\":\"1\",\"msg\":\"no label yet\"}"))
            {
                Assert.Throws<Exception>(() => carrier.QueryLogisticsInfo(new LogisticsPackage { PostAccountId = "SY-8" }, ShopType.Lazada));

                Assert.Equal("nick-1", (string)JObject.Parse(server.Received(1).Body)["name"]);
                // The label request repeats the account name under taobao_user_nick.
                Assert.Equal("nick-1", (string)JObject.Parse(server.Received(2).Body)["taobao_user_nick"]);
            }
        }
    }
}
