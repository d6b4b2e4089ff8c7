/*
 * Runs LoginBLL.Verify for a Kenya shop against a LocalServer on port 18111. The server serves a
 * null OssUrl for the settings file and the given body for everything else. A shipment-provider
 * list stands for acceptance and an ErrorResponse for refusal.
 */
using System;
using JSON.GTA.API.Contract;
using JSON.GTA.Jumia.BLL;
using JSON.GTA.Utilities;
using Xunit;

namespace Enterprise.Tests.JumiaBLL
{
    /// <summary>
    /// The shop credential check through the Jumia API and SDK against a local server (port 18111).
    /// </summary>
    public class JumiaLoginBLLTests
    {
        private const int Port = 18111;

        /// <summary>
        /// xunit builds a new instance for each test, so OptimalRoute runs before each one.
        /// </summary>
        public JumiaLoginBLLTests()
        {
            WebUtility.OptimalRoute();
        }

        private static LocalServer Server(string body)
        {
            return new LocalServer(Port, r => (200, r.Path.EndsWith("OssUrlConfig.json") ? "{\"OssUrl\":null}" : body));
        }

        [Fact]
        public void Verify_accepts_credentials_the_seller_center_answers()
        {
            using (var server = Server("{\"SuccessResponse\":{\"Head\":{},\"Body\":{\"ShipmentProviders\":{\"ShipmentProvider\":[{\"Name\":\"DHL\"}]}}}}"))
            {
                // Verify checks the credentials with a GetShipmentProviders call that sends the
                // account as UserID, and returns true on the success answer.
                Assert.True(new LoginBLL().Verify("seller@x.example", "key1", ShopSite.Kenya));
                var req = server.Received();
                Assert.Equal(("GetShipmentProviders", "seller@x.example"), (req.Query["Action"], req.Query["UserID"]));
            }
        }

        [Fact]
        public void Verify_throws_the_refusal_message()
        {
            using (Server("{\"ErrorResponse\":{\"Head\":{\"ErrorCode\":\"9\",\"ErrorMessage\":\"E009%3A+Access+Denied\"}}}"))
            {
                var ex = Assert.Throws<Exception>(() => new LoginBLL().Verify("seller@x.example", "bad", ShopSite.Kenya));
                // Unlike the API layer's 9:... message, the BLL's exception carries only the
                // decoded text, without the error code.
                Assert.Equal("E009: Access Denied", ex.Message);
            }
        }
    }
}
