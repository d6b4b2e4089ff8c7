using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using JSON.GTA;
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.API;
using JSON.GTA.Exceptions;
using JSON.GTA.IM.Model;
using JSON.GTA.IM.SDK;
using JSON.GTA.Utilities;
using Xunit;

namespace Enterprise.Tests.AccountStandIn
{
    /// <summary>
    /// The account and chat server stand-in on 127.0.0.1:18124 as the program's account server (apiUri) for the
    /// test's length; the chat clients are given its address.
    /// </summary>
    internal sealed class StandIn : IDisposable
    {
        public readonly AccountServer.Server Server;

        public StandIn()
        {
            string store = Path.Combine(Path.GetTempPath(), "AccountServer-tests.json");
            File.Delete(store);
            Server = new AccountServer.Server("http://127.0.0.1:18124/", store);
            typeof(WebUtility).GetField("_apiUri", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Server.Address);
        }

        public void Dispose()
        {
            WebUtility.OptimalRoute();
            Server.Dispose();
        }
    }

    /// <summary>
    /// Adding an Arise shop: SdkAriseLogin reads the member service's answer for the code (apiUri, port 18015) as the
    /// shop's account and tokens, and refuses when the seller has not agreed.
    /// </summary>
    public class ShopAuthorisationTests
    {
        [Fact]
        public void QueryAuthrizeStatus_GivesTheAuthorisedAccount_AndRefusesOtherwise()
        {
            JSON.GTA.AppContext.SetAccount(new JSON.GTA.API.Contract.MemberInfo { Id = 7, Account = "seller", Password = "pw" }, null, new JSON.GTA.Entity.OnlineShop[0]);
            WebUtility.OptimalRoute();
            var answers = new Queue<string>(new[]
            {
                "{\"Status\":true,\"Data\":{\"Authrized\":true,\"AuthrizeAccount\":\"seller@shop\",\"AccessToken\":\"at\",\"RefreshToken\":\"rt\"}}",
                "{\"Status\":true,\"Data\":{\"Authrized\":false}}"
            });
            // The refusal also asks the account server for the error's help text (none here).
            using (var server = new LocalServer(18015, r => LocalServer.Json(r.Path.EndsWith("/QueryAliAuthrizeStatus") ? answers.Dequeue() : "[]")))
            {
                var account = SdkAriseLogin.QueryAuthrizeStatus("code-1");

                Assert.Equal(100000007, (long)Newtonsoft.Json.Linq.JObject.Parse(server.Received().Body)["MemberId"]);
                Assert.Equal("seller@shop", account.Identity);
                Assert.Equal("at", account.AccessToken);
                Assert.Equal("rt", account.RefreshToken);
                Assert.Throws<AliApiException>(() => SdkAriseLogin.QueryAuthrizeStatus("code-1"));
            }
        }
    }
}
