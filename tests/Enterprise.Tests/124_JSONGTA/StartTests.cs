/*
 * Covers start-up: SignIn.Run against a local member server, the controller table's answer for a
 * platform it lacks, and LogisticsPlugins loading carrier classes from the program's directory.
 * SignIn.Run returns null on success and a message otherwise. On success it stores the account in
 * AppContext and fetches its shops as a parent-child tree. Made turns a Mono type-load failure
 * into null, so the plug-in checks can run on both runtimes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.Utilities;
using Xunit;
using AppContext = JSON.GTA.AppContext;

namespace Enterprise.Tests.Start
{
    public class StartTests
    {
        [Fact]
        public void SignIn_SetsTheMemberWithItsKeptShops_AndRefusesAWrongPasswordOrAnEmptyField()
        {
            WebUtility.OptimalRoute();
            using (var server = new LocalServer(18015, request =>
            {
                // Login succeeds only when the posted JSON has the password right; anything else
                // gets the literal null, which SignIn.Run reports as a wrong account or password.
                if (request.Path == "/api/Member/Login")
                    return (200, request.Body.Contains("\"Password\":\"right\"")
                        ? "{\"Id\":124,\"Account\":\"seller\",\"Shops\":[{\"Identity\":\"S-1\",\"IsPurchase\":false}]}" : "null");
                // Shops of a platform without a controller in the table: a controller is a WPF type, which Mono cannot load.
                if (request.Path == "/api/Shop/GetShops")
                    return (200, "[{\"ShopId\":31,\"ShopType\":" + (int)ShopType.Wish + ",\"ShopIdentity\":\"S-1\"},"
                        + "{\"ShopId\":32,\"ParentShopId\":31,\"ShopType\":" + (int)ShopType.Wish + ",\"ShopIdentity\":\"S-2\"}]");
                return (404, "");
            }))
            {
                // Empty or blank fields are refused before any request is sent, as the check on
                // server.Requests shows.
                Assert.Equal("请输入密码", SignIn.Run("seller", ""));
                Assert.Equal("请输入账号", SignIn.Run(" ", "right"));
                Assert.Empty(server.Requests);

                var before = AppContext.OnlineAccount;
                Assert.Equal("账号或密码错误", SignIn.Run("seller", "wrong"));
                // A failed login leaves the previous account object in place.
                Assert.Same(before, AppContext.OnlineAccount);
                Assert.Single(server.Requests);

                Assert.Null(SignIn.Run("seller", "right"));
                // Requests[0] was the failed login, [1] the successful one, and [2] the shop list
                // for member 124.
                Assert.Equal("{\"Account\":\"seller\",\"Password\":\"right\"}", server.Requests[1].Body);
                Assert.Equal("{\"MemberId\":124}", server.Requests[2].Body);
                Assert.Equal(124, AppContext.AccountId);
                Assert.Equal("right", AppContext.LocalAccount.AccountPassword);
                var parent = AppContext.TopLevelShops.Single(s => s.ShopIdentity == "S-1");
                Assert.Equal("S-2", parent.ChildShops.Single().ShopIdentity);
                // The purchase check stays as the server answered it.
                Assert.False(AppContext.CheckUpShopIsPurchase("S-1"));
            }
        }

        [Fact]
        public void ControllerTable_GivesNoControllerToAPlatformNotInTheBuild()
        {
            // A controller is a WPF type (its pages), which does not load under Mono.
            var other = new OnlineShop(2, Enum.GetValues(typeof(ShopType)).Cast<ShopType>().First(t => !ShopControllers.Table.ContainsKey(t)), "S-x");
            // A type with no factory in the table gets no controller.
            ShopControllers.Attach(other);
            Assert.Null(other.Contrller);
        }

        /// <summary>
        /// Returns Make's result, or null when a TypeLoadException occurs under Mono, which is
        /// detected by the Mono.Runtime type. On any other runtime the exception propagates and
        /// fails the test.
        /// </summary>
        static object Made(LogisticsPlugin plugin)
        {
            try
            {
                return plugin.Make();
            }
            // A class whose methods name a WPF type (ILogistics4's account window) is made on .NET Framework only, not under Mono.
            catch (TypeLoadException) when (Type.GetType("Mono.Runtime") != null)
            {
                return null;
            }
        }

        [Fact]
        public void LogisticsPlugins_CreatesTheCarrierClassesBesideTheProgram_ForTheirCompanies()
        {
            var errors = new List<string>();
            var plugins = LogisticsPlugins.Load(AppDomain.CurrentDomain.BaseDirectory, errors);

            // Named like the plug-in.
            Assert.IsType<JSON.GTA.Logistics.ZENMEREL.ZENMERELLogistics>(plugins.Single(p => p.Company == LogisticsCompany.ZENMEREL).Make());
            // Listed in appSettings Logistics:WELVIRIO.
            Assert.Equal(new[] { LogisticsCompany.HWD, LogisticsCompany.HZLY },
                plugins.Where(p => Made(p) is JSON.GTA.Logistics.WELVIRIO.WELVIRIOLogistics).Select(p => p.Company).ToArray());
            // Each plug-in that could be made reports the same Company as its entry. Make is
            // called again here, after Made has shown it loads.
            Assert.All(plugins.Where(p => Made(p) != null), p => Assert.Equal(p.Company, ((ILogistics2)p.Make()).Company));
            // The carriers named like their plug-in, and QFH, listed under their own company.
            Assert.IsType<JSON.GTA.Logistics.BELRIREN.BELRIRENLogistics>(plugins.Single(p => p.Company == LogisticsCompany.BELRIREN).Make());
            Assert.IsType<JSON.GTA.Logistics.STGJ.STGJLogistics>(plugins.Single(p => p.Company == LogisticsCompany.STGJ).Make());
            Assert.IsType<JSON.GTA.Logistics.SYBERIX.SYBERIXLogistics>(plugins.Single(p => p.Company == LogisticsCompany.SYBERIX).Make());
            Assert.IsType<JSON.GTA.Logistics.QFH.QFHLogistics>(plugins.Single(p => p.Company == LogisticsCompany.QFH).Make());
        }
    }
}
