/*
 * Checks, against a local server replying "{}", that AiTitleGenerate joins its endpoint path to a
 * base address given without a trailing slash and passes the constructor's token as the auth
 * header.
 */
using Ms.AliFangYi.Sdk;
using Xunit;

namespace Enterprise.Tests.AlitranslateHttp
{
    public class AlitranslateHttpTests
    {
        [Fact]
        public void AiTitleGenerate_PostsToItsEndpoint()
        {
            var api = new GTA.Alitranslate.Http.SDK.TranslateApi("http://127.0.0.1:18008", "tok");
            using (var server = new LocalServer(18008, "{}"))
            {
                api.AiTitleGenerate(new AiTitleGenerateRequest());

                var request = server.Received();
                Assert.Equal("/api/AliTransltate/AiTitleGenerate", request.Path);
                Assert.Equal("tok", request.Headers["auth"]);
            }
        }
    }
}
