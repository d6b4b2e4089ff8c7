/*
 * Checks ShopyyTools against a LocalServer on port 18114. Each action posts to its own .html path
 * with a token in the form. The goods list sends the third constructor argument as its token,
 * while GetTime sends the second.
 */
using MS.Shopyy.Sdk;
using MS.Shopyy.Sdk.Request;
using Xunit;

namespace Enterprise.Tests.Shopyy
{
    public class ShopyyToolsTests
    {
        [Fact]
        public void GoodsList_PostsCommonTokenAndReadsGoods()
        {
            using (var server = new LocalServer(18114, "{\"code\":0,\"count\":\"1\",\"data\":[{\"id\":\"7\",\"base_name\":\"Cup\"}]}"))
            {
                var tools = new ShopyyTools("127.0.0.1:18114", "core", "common");
                var response = tools.GoodsList(new ShopyyGoodsListRequest());

                Assert.Equal("Cup", response.data[0].base_name);
                var request = server.Received();
                Assert.Equal("/api-commonErp-goodsList.html", request.Path);
                Assert.Equal("common", request.Form["token"]);
            }
        }

        [Fact]
        public void GetTime_FailsOnAnErrorCode()
        {
            // A non-zero code must make GetTime return false even though the reply parses.
            using (var server = new LocalServer(18114, "{\"code\":1,\"time\":\"\"}"))
            {
                Assert.False(new ShopyyTools("127.0.0.1:18114", "core", "common").GetTime());
                Assert.Equal("core", server.Received().Form["token"]);
                Assert.Equal("/api-erp-getTime.html", server.Received().Path);
            }
        }
    }
}
