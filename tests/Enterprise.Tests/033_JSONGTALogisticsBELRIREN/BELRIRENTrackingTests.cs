using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.BELRIREN;
using Xunit;

namespace Enterprise.Tests.BELRIREN
{
    public class BELRIRENTrackingTests
    {
        // The plug-in names no company of its own: the host hands one in.
        static readonly LogisticsAccount Account = new LogisticsAccount { LogistCompany = (int)LogisticsCompany.None, AccountId = "cust-33", AccountPassword = "pwd-33", IsDefault = true };

        // lower-case hex md5 of customer code, password and the request's time stamp
        static string Sign(LocalServer.Request request) =>
            string.Concat(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes("cust-33pwd-33" + request.Query["t"])).Select(b => b.ToString("x2")));

        [Fact]
        public void QueryLogisticsInfo_SendsTheSignedOrderCode_AndReportsRefusal()
        {
            // Accounts left under None by earlier runs are removed, so the one saved next is the
            // only one.
            foreach (var old in LogisticsClientHelper.GetAccounts(LogisticsCompany.None))
                LogisticsClientHelper.DeleteAccount(old.SeqId);
            LogisticsClientHelper.SaveLogistiAccountClient(Account);
            // Made for the same company as the saved account, so its account lookup finds that
            // one.
            var carrier = new BELRIRENLogistics(LogisticsCompany.None);
            // A success of false counts as failure, and msg becomes the exception's message.
            using (var server = new LocalServer(18033, "{\"success\":false,\"msg\":\"no such order\"}"))
            {
                var error = Assert.Throws<System.Exception>(() => carrier.QueryLogisticsInfo(new LogisticsPackage { PostAccountId = "ANX-9" }, ShopType.Lazada));

                Assert.Equal("no such order", error.Message);
                var request = server.Received();
                // The query goes to this path with the package's PostAccountId as the only order
                // code.
                Assert.Equal("/pengyan/osc-openapi/api/order/queryByAnxOrderCodes", request.Path);
                Assert.Equal("{\"anxOrderCodes\": [\"ANX-9\"]}", request.Body);
                // The sign is checked against the t the plug-in itself sent, since the time stamp
                // differs on each run.
                Assert.Equal(Sign(request), request.Query["sign"]);
            }
        }
    }
}
