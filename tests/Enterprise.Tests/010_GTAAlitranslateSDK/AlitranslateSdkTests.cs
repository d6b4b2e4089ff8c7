using Xunit;

namespace Enterprise.Tests.AlitranslateSdk
{
    public class AlitranslateSdkTests
    {
        [Fact]
        public void PicturesOfWhite_PostsToItsEndpointUnderTheSlashEndedBaseAddress()
        {
            // The base address ends with "/", as HwApiHelper.loginApi gives it and the other endpoints need.
            var api = new GTA.Alitranslate.SDK.TranslateApi("http://127.0.0.1:18010/", "tok", "5");
            using (var server = new LocalServer(18010, "42"))
            {
                Assert.Equal(42L, api.PicturesOfWhite(new[] { "http://img/1.jpg" }));

                Assert.Equal("/api/NewTranslate/PicturesOfWhite", server.Received().Path);
            }
        }
    }
}
