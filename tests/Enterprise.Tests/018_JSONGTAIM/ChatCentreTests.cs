/*
 * Exercises the chat centre's shop, quick-reply and local-store code against local HTTP servers
 * and the local message database. Each test first sets the signed-in account on the shared
 * AppContext, because requests carry its id or name and the store keys its markers by it. The test
 * then drives a business or data-access object and checks two things: what that object holds
 * afterwards, and the requests the local server recorded, in arrival order. Server replies are
 * canned JSON, given one per request in turn or picked by path.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using JSON.GTA;
using JSON.GTA.API.Contract;
using JSON.GTA.IM.BLL;
using JSON.GTA.IM.DAL;
using JSON.GTA.IM.Model;
using JSON.GTA.Utilities;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.ChatCentre
{
    /// <summary>
    /// The chat centre's shops live on the chat server (imUri, port 18018); a new shop's tokens come from
    /// Lazada's token call (Lazada:Host, port 18087).
    /// </summary>
    public class ImShopTests
    {
        /// <summary>
        /// A canned reply with one Lazada shop, id 4 and identity S1. The add and delete tests
        /// reuse it as the reply to the list reload.
        /// </summary>
        const string ShopList = "{\"IsSuccess\":true,\"Data\":[{\"ShopId\":4,\"ShopIdentity\":\"S1\",\"ShopName\":\"MY-Mine\",\"ShopPlatform\":\"Lazada\",\"ShopSite\":\"my\",\"AccessToken\":\"tok\"}]}";

        public ImShopTests()
        {
            // xunit builds the class afresh for each test, so every test starts with account 7
            // ("seller") set on the shared AppContext.
            JSON.GTA.AppContext.SetAccount(new MemberInfo { Id = 7, Account = "seller", Password = "pw" }, null, new JSON.GTA.Entity.OnlineShop[0]);
        }

        [Fact]
        public void GetShops_AsksForTheChatShopsAndListsTheirPlatforms()
        {
            using (var server = new LocalServer(18018, ShopList))
            {
                var bll = ShopBLL.CreateInstance();
                bll.GetShops();

                var request = server.Received();
                Assert.Equal("/Shop/GetShopList", request.Path);
                // The list request asks for IM shops by the enum's number.
                Assert.Equal((int)ShopTypeEnum.IM, JObject.Parse(request.Body)["ShopType"].Value<int>());
                var shop = bll.ShopInfos.Single();
                Assert.Equal(ShopType.Lazada, shop.ShopPlatform);
                Assert.Equal("S1", shop.ShopIdentity);
                // ShopTypes starts with a fixed first entry, then holds one display name per
                // platform found, which here is Lazada alone.
                Assert.Equal(new[] { "全部", ShopType.Lazada.GetDisplayName() }, bll.ShopTypes);
            }
        }

        [Fact]
        public void AddShop_SavesEveryCountryOfTheSignInUnderTheAccount()
        {
            using (var lazada = new LocalServer(18087, "{\"access_token\":\"at\",\"refresh_token\":\"rt\",\"expires_in\":3600,\"refresh_expires_in\":7200,\"account\":\"me@shop\",\"country_user_info\":[{\"country\":\"my\",\"seller_id\":\"S1\",\"user_id\":\"U1\"},{\"country\":\"th\",\"seller_id\":\"S2\",\"user_id\":\"U2\"}]}"))
            using (var server = new LocalServer(18018, r => (200, r.Path == "/Authoriaztion/GetAuthorizationCode" ? "{\"IsSuccess\":true,\"Data\":\"code-1\"}"
                : r.Path == "/Shop/AddShop" ? "{\"IsSuccess\":true,\"Data\":true}" : ShopList)))
            {
                var bll = ShopBLL.CreateInstance();
                bll.GetAuthUrl();

                Assert.True(bll.AddShop("Mine"));

                // Received counts from one here. Request 1 is the code request, and it carries the
                // GUID the BLL kept from GetAuthUrl.
                Assert.Equal(bll.GuidCache.ToString(), JObject.Parse(server.Received(1).Body)["Id"].Value<string>());
                // The code from the chat server is passed on in the query of Lazada's token call.
                Assert.Equal("code-1", lazada.Received().Query["code"]);
                var added = server.Requests.Where(r => r.Path == "/Shop/AddShop").Select(r => JObject.Parse(r.Body)).ToList();
                // One shop is added per country_user_info entry, in reply order, each named
                // country, dash, given name, so "my" and "Mine" give "my-Mine".
                Assert.Equal(new[] { "my-Mine", "th-Mine" }, added.Select(s => s["ShopName"].Value<string>()));
                Assert.Equal(new[] { "S1", "S2" }, added.Select(s => s["ShopIdentity"].Value<string>()));
                // The member name is the account set in the constructor; the access token comes
                // from the token reply, not from the chat server.
                Assert.All(added, s => Assert.Equal("seller", s["MemberName"].Value<string>()));
                Assert.All(added, s => Assert.Equal("at", s["AccessToken"].Value<string>()));
                // Requests 2 and 3 are the two adds, so the reload after them is request 4.
                Assert.Equal("/Shop/GetShopList", server.Received(4).Path);
            }
        }

        [Fact]
        public void AddShop_WithoutACodeFromTheSignInAsksToFinishIt()
        {
            // Every request gets Data null, so the code request yields no code.
            using (var server = new LocalServer(18018, "{\"IsSuccess\":true,\"Data\":null}"))
            {
                var bll = ShopBLL.CreateInstance();
                bll.GetAuthUrl();

                var error = Assert.Throws<Exception>(() => bll.AddShop("Mine"));

                Assert.StartsWith("店铺未登陆", error.Message);
                // Only the code request reached the chat server: neither an add nor a reload
                // follows the refusal.
                Assert.Single(server.Requests);
            }
        }

        [Fact]
        public void DeleteShop_ReloadsTheListOnlyWhenTheServerDeleted()
        {
            // InTurn serves its replies in order. The first delete gets true, the reload gets the
            // list, and the second delete gets false.
            using (var server = LocalServer.InTurn(18018, "{\"IsSuccess\":true,\"Data\":true}", ShopList, "{\"IsSuccess\":true,\"Data\":false}"))
            {
                var bll = ShopBLL.CreateInstance();

                Assert.True(bll.DeleteShop(4, "S1"));
                var request = JObject.Parse(server.Received(1).Body);
                Assert.Equal(4, request["ShopId"].Value<int>());
                Assert.Equal("S1", request["ShopIdentity"].Value<string>());
                Assert.Equal("/Shop/GetShopList", server.Received(2).Path);

                // A false reply leaves the list as it is, so no fourth request is made.
                Assert.False(bll.DeleteShop(5, "S9"));
                Assert.Equal(3, server.Requests.Count);
            }
        }
    }

    /// <summary>
    /// Quick-reply templates come from the account server (apiUri).
    /// </summary>
    public class MessageSetterTests
    {
        [Fact]
        public void GetList_ReadsTheAccountsTemplates()
        {
            WebUtility.OptimalRoute();
            JSON.GTA.AppContext.SetAccount(new MemberInfo { Id = 7, Account = "seller", Password = "pw" }, null, new JSON.GTA.Entity.OnlineShop[0]);
            // The template server listens on 18015, apart from the chat server's port.
            using (var server = new LocalServer(18015, "[{\"Id\":5,\"Message\":\"Thanks!\",\"PlatformType\":\"Lazada\",\"Site\":\"my\"}]"))
            {
                var bll = MessageSetterBLL.MsgSetterBLL;
                bll.GetList();

                var request = server.Received();
                Assert.Equal("/api/GtaTemplateInfo/GetMessageTemls", request.Path);
                // MemberId is the id of the account set just above.
                Assert.Equal(7, JObject.Parse(request.Body)["MemberId"].Value<int>());
                var temp = bll.MessageTemps.Single();
                // The reply's Id, Message and PlatformType fields come back as MessageId,
                // MessageContext and a ShopType value.
                Assert.Equal(5, temp.MessageId);
                Assert.Equal("Thanks!", temp.MessageContext);
                Assert.Equal(ShopType.Lazada, temp.ShopType);
                Assert.Equal("my", temp.Site);
            }
        }
    }

    /// <summary>
    /// The local store (Data/Message.db beside the program), started afresh.
    /// </summary>
    public class LazadaImStoreTests
    {
        [Fact]
        public void SessionsAndSyncMarkers_AreSavedAndReadBackPerAccount()
        {
            // Deleting the file first keeps sessions and markers from earlier runs out of the
            // Single() reads below.
            File.Delete(DatabaseInfo.MessageDB.FilePath);
            JSON.GTA.AppContext.SetAccount(new MemberInfo { Id = 7, Account = "seller", Password = "pw" }, null, new JSON.GTA.Entity.OnlineShop[0]);
            var dal = new LazadaImDAL();
            var sent = DateTime.Now.AddMinutes(-5);
            var session = new SessionInfo
            {
                SessionId = "s1", ShopId = 4, Title = "Buyer", BuyerId = "b1", UnreadCount = 2, Tags = new[] { "vip" },
                Messages = new ObservableCollection<MessageInfo>
                {
                    new MessageInfo { MessageId = "m1", SessionId = "s1", ShopId = 4, SendTime = sent, TemplateId = MessageTemplate.Txt, FromAccountType = AccountType.buyer, Content = new MessageForContent { Txt = "hello" } }
                }
            };

            Assert.True(dal.SaveSession(new[] { session }.ToList()));
            Assert.True(dal.SaveMaxID(new MaxRecodeId { PlatformType = ShopType.Lazada, MaxId = 123 }));

            // Sessions are read back by a list of shop ids. The stored message returns with its
            // content typed as MessageForContent, which the cast below relies on.
            var read = dal.GetSessionInfos(new[] { 4 }.ToList()).Single();
            Assert.Equal("Buyer", read.Title);
            Assert.Equal(2, read.UnreadCount);
            Assert.Equal(new[] { "vip" }, read.Tags);
            var message = read.Messages.Single();
            Assert.Equal("hello", ((MessageForContent)message.Content).Txt);
            Assert.Equal(AccountType.buyer, message.FromAccountType);
            // The rank is saved apart from the session. Saving the same session again, with no
            // rank set on its object, still leaves Red in place.
            Assert.True(dal.SaveMsgRank("s1", 4, MsgRank.Red));
            Assert.True(dal.SaveSession(new[] { session }.ToList()));
            Assert.Equal(MsgRank.Red, dal.GetSessionInfos(new[] { 4 }.ToList()).Single().SessionRank);
            // A shop with nothing saved gives an empty list, not an error.
            Assert.Empty(dal.GetSessionInfos(new[] { 5 }.ToList()));
            var max = dal.GetMaxID().Single();
            Assert.Equal(ShopType.Lazada, max.PlatformType);
            Assert.Equal(123, max.MaxId);

            // The same DAL instance finds no markers under account 8, so markers are kept per
            // account and the account is read at each call.
            JSON.GTA.AppContext.SetAccount(new MemberInfo { Id = 8, Account = "other", Password = "pw" }, null, new JSON.GTA.Entity.OnlineShop[0]);
            Assert.Empty(dal.GetMaxID());
        }
    }
}
