/*
 * Runs the IM SDK's ShopClient and MessageClient against a LocalServer on port 18019 that answers
 * every request with one fixed JSON body. Each test then checks the parsed result and the request
 * the server recorded.
 */
using System;
using JSON.GTA.IM.Model;
using JSON.GTA.IM.SDK;
using Xunit;

namespace Enterprise.Tests.IM
{
    public class ImClientTests
    {
        [Fact]
        public void GetShopList_PostsJsonWithTokenAndReadsTheDataEnvelope()
        {
            using (var server = new LocalServer(18019, "{\"IsSuccess\":true,\"Data\":[{\"ShopId\":3,\"ShopName\":\"Main\"}]}"))
            {
                // A success envelope yields the items of its Data list. The token given to the
                // client is sent in a GtaToken header.
                var shops = new ShopClient("http://127.0.0.1:18019", "tok", "me").GetShopList(new QueryShopInfo());

                Assert.Equal("Main", shops[0].ShopName);
                var request = server.Received();
                Assert.Equal("/Shop/GetShopList", request.Path);
                Assert.Equal("tok", request.Headers["GtaToken"]);
            }
        }

        [Fact]
        public void GetMessageList_ThrowsTheServersErrorMessage()
        {
            using (var server = new LocalServer(18019, "{\"IsSuccess\":false,\"ErrorMessage\":\"token expired\"}"))
            {
                // When IsSuccess is false the client throws a plain Exception carrying
                // ErrorMessage as its message.
                var error = Assert.Throws<Exception>(() => new MessageClient("http://127.0.0.1:18019", "tok", "me").GetMessageList(new QueryInfo()));

                Assert.Equal("token expired", error.Message);
                Assert.Equal("/Data/GetMessageList", server.Received().Path);
            }
        }
    }
}
