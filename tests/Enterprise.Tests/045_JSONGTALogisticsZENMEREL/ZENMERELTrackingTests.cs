/*
 * Checks the ZENMEREL tracking query against a local server on port 18045. The query posts a form
 * with the default account's app id, the reference number, a timestamp and an MD5 token. A reply
 * with success false makes it throw with errorMsg as the text. Existing accounts for the company
 * are deleted first, so the one saved here is the default the carrier uses.
 */
using System;
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.ZENMEREL;
using Xunit;

namespace Enterprise.Tests.ZENMEREL
{
    public class ZENMERELTrackingTests
    {
        [Fact]
        public void QueryLogisticsInfo_SignsWithTheDefaultAccount_AndReportsRefusal()
        {
            foreach (var old in LogisticsClientHelper.GetAccounts(LogisticsCompany.ZENMEREL))
                LogisticsClientHelper.DeleteAccount(old.SeqId);
            LogisticsClientHelper.SaveLogistiAccountClient(new LogisticsAccount { LogistCompany = (int)LogisticsCompany.ZENMEREL, AccountId = "app-1", AccountPassword = "key-1", IsDefault = true });
            var carrier = new ZENMERELLogistics(LogisticsCompany.ZENMEREL);
            using (var server = new LocalServer(18045, "{\"success\":\"false\",\"errorMsg\":\"no such order\",\"data\":[]}"))
            {
                var error = Assert.Throws<Exception>(() => carrier.QueryLogisticsInfo(new LogisticsPackage { PackageCode = "R-5" }, ShopType.Lazada));

                Assert.Equal("no such order", error.Message);
                var request = server.Received();
                Assert.Equal("/ZenmerelErpInterface/erp/getTrackNumber.do", request.Path);
                Assert.Equal("app-1", request.Form["appId"]);
                // PackageCode is sent as reference_no.
                Assert.Equal("R-5", request.Form["reference_no"]);
                // lower-case hex md5 of appId + timestamp + key + timestamp
                var stamp = request.Form["timestamp"];
                Assert.Equal(Md5Hex("app-1" + stamp + "key-1" + stamp), request.Form["appToken"]);
            }
        }

        static string Md5Hex(string text)
        {
            // BitConverter yields upper-case hex with dashes, so the dashes are removed and the
            // text is lower-cased to match appToken.
            return BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLowerInvariant();
        }
    }
}
