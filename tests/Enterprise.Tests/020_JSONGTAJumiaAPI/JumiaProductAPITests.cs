/*
 * Calls ProductAPI.Current.GetProductInfos against a LocalServer on port 18111 and checks the
 * query sent and the product objects built from the reply. One test reads the program's own
 * config, starts an AccountServer at openUri and reruns ApiHelper's static constructor so the
 * settings come from there. The last test checks how an ErrorResponse becomes an exception.
 */
using System;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Jumia.API;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.Utilities;
using Xunit;

namespace Enterprise.Tests.JumiaAPI
{
    /// <summary>
    /// The Jumia API wrapper through the Jumia SDK against a local server (Jumia:Host and openUri
    /// point at port 18111; openUri serves the OSS settings file the wrapper reads first).
    /// </summary>
    public class JumiaProductAPITests
    {
        private const int Port = 18111;
        /// <summary>
        /// ShopAccount is expected back as the UserID query parameter.
        /// </summary>
        private readonly OnlineShop _shop = new OnlineShop { ShopId = 22, ShopType = ShopType.Jumia, ShopSite = ShopSite.Kenya, ShopAccount = "seller@x.example", AccessToken = "key1" };

        public JumiaProductAPITests()
        {
            // xunit builds a new instance for each test, so OptimalRoute runs before every test
            // here.
            WebUtility.OptimalRoute();
        }

        private static LocalServer Server(string body)
        {
            // Any request whose path ends in OssUrlConfig.json gets a null OssUrl, and every other
            // request gets the given body, both with status 200.
            return new LocalServer(Port, r => (200, r.Path.EndsWith("OssUrlConfig.json") ? "{\"OssUrl\":null}" : body));
        }

        [Fact]
        public void A_product_page_becomes_products_with_one_variant_and_split_attributes()
        {
            const string body = "{\"SuccessResponse\":{\"Head\":{},\"Body\":{\"Products\":{\"Product\":[{\"SellerSku\":\"A1\",\"ShopSku\":\"S1\",\"ParentSku\":\"P1\",\"Name\":\"Kettle\","
                + "\"Brand\":\"Acme\",\"Status\":\"active\",\"PrimaryCategory\":\"Kitchen\",\"Quantity\":\"3\",\"Price\":\"12.5\",\"SalePrice\":\"\",\"SaleStartDate\":\"2026-01-02\","
                + "\"ProductData\":{\"ShortDescription\":\"short\",\"Colour\":\"Red,Blue\"},\"Images\":{\"Image\":[\"http://img.example/a.jpg\",\"http://img.example/b.jpg\"]}}]}}}}";
            using (var server = Server(body))
            {
                // Limit 500, offset 0. The one product in the reply must map to exactly one
                // product.
                var product = ProductAPI.Current.GetProductInfos(_shop, 500, 0).Single();

                var req = server.Requests.Last();
                // Action, Limit, Offset and UserID are read from the recorded query string.
                Assert.Equal(("GetProducts", "500", "0", "seller@x.example"), (req.Query["Action"], req.Query["Limit"], req.Query["Offset"], req.Query["UserID"]));
                Assert.Equal(("Kettle", "P1", "Kitchen", "short"), (product.Subject, product.ProductId, product.PrimaryCategory, product.ShortDescription));
                Assert.Equal((ProductOnlineStatus?)ProductOnlineStatus.active, product.OnlineStatus);
                Assert.Equal(new[] { "http://img.example/a.jpg", "http://img.example/b.jpg" }, product.Images.Select(i => i.ImageUri));
                var variant = product.ProductVariant.Single();
                // The empty SalePrice becomes 0.0, the string price and quantity are parsed into
                // numbers, and the SaleStartDate string is parsed as a DateTime.
                Assert.Equal(("A1", 12.5, 3, 0.0, new DateTime(2026, 1, 2)), (variant.SellerSku, variant.Price, variant.Quantity, variant.SalePrice, variant.SaleStartDate.Value));
                // Brand becomes an attribute, and the comma list "Red,Blue" of Colour is split
                // into one attribute per value. Sorting makes the check independent of order.
                Assert.Equal(new[] { "Brand=Acme", "Colour=Blue", "Colour=Red" }, product.ProductAttrs.Select(a => a.Name + "=" + a.AttrValue).OrderBy(a => a));
            }
        }

        [Fact]
        public void With_the_starts_settings_the_API_type_opens_on_the_stand_ins_files_and_reaches_Jumia()
        {
            // the start's config, beside the program as JSON.GTA.exe.config
            var map = new System.Configuration.ExeConfigurationFileMap { ExeConfigFilename = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JSON.GTA.exe.config") };
            // Reads appSettings from JSON.GTA.exe.config in the test output folder.
            var start = System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(map, System.Configuration.ConfigurationUserLevel.None).AppSettings.Settings;
            string store = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "AccountServer-jumia.json");
            // The AccountServer store file is deleted so that the server starts with an empty
            // store.
            System.IO.File.Delete(store);
            using (new AccountServer.Server(start["openUri"].Value, store))
            using (var jumia = Server("{\"SuccessResponse\":{\"Head\":{},\"Body\":{\"Products\":{\"Product\":[]}}}}"))
            {
                // Sets WebUtility's private static _openUri to the configured value, whatever it
                // held before, so settings requests reach the AccountServer just started.
                typeof(WebUtility).GetField("_openUri", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, start["openUri"].Value);
                // The type's static constructor reads the download folder's settings file; it runs once a program, so
                // it is run again here whichever test opened the type first.
                typeof(ProductAPI).Assembly.GetType("JSON.GTA.Jumia.API.ApiHelper").TypeInitializer.Invoke(null, null);

                // An empty product list in the reply gives an empty result.
                Assert.Empty(ProductAPI.Current.GetProductInfos(_shop, 500, 0));

                Assert.Equal("GetProducts", jumia.Received().Query["Action"]);
                // With the settings read through openUri, the wrapper fetches no OssUrlConfig.json
                // from the Jumia port.
                Assert.DoesNotContain(jumia.Requests, r => r.Path.EndsWith("OssUrlConfig.json"));
            }
            // Runs OptimalRoute again after _openUri was overwritten.
            WebUtility.OptimalRoute();
        }

        [Fact]
        public void An_error_answer_is_thrown_with_its_code_and_message()
        {
            // ErrorMessage is form-encoded, and decoding turns %3A into ':' and '+' into a space.
            // The exception message is ErrorCode, a colon, then the decoded text: 9:E009: Access
            // Denied.
            using (Server("{\"ErrorResponse\":{\"Head\":{\"ErrorCode\":\"9\",\"ErrorMessage\":\"E009%3A+Access+Denied\"}}}"))
            {
                var ex = Assert.Throws<Exception>(() => ProductAPI.Current.GetProductInfos(_shop, 500, 0));
                Assert.Equal("9:E009: Access Denied", ex.Message);
            }
        }
    }
}
