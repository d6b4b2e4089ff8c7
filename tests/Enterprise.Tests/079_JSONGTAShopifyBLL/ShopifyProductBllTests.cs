/*
 * Checks that downloading all Shopify products through the product business object saves each
 * online product as a local row, and that a second download updates those rows instead of adding
 * new ones. A LocalServer on the Shopify port answers the member lookup with a token,
 * collects.json with no collects and every other request with the same two-product list, so both
 * downloads see identical data.
 */
using System.IO;
using System.Linq;
using System.Threading;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Shopify.BLL;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.Tasks;
using Xunit;

namespace Enterprise.Tests.ShopifyBLL
{
    // ShopifyHost and ShopifyMemberUrl in app.config point the SDK (part 113) at this listener.
    [Collection("LocalServer")]
    public class ShopifyProductBllTests
    {
        private const string Member = "{\"Status\":true,\"Data\":{\"AccessToken\":\"{\\\"DomainUrl\\\":\\\"mug.example\\\",\\\"Token\\\":\\\"tok-79\\\"}\"}}";
        /// <summary>
        /// Only Mug has published_at and an image, which the test reads back as the published
        /// status and the list image.
        /// </summary>
        private const string Products = "{\"products\":["
            + "{\"id\":5,\"title\":\"Mug\",\"published_at\":\"2024-01-02T03:04:05Z\",\"variants\":[{\"id\":51,\"title\":\"Red\",\"price\":\"9.50\",\"inventory_quantity\":3,\"weight_unit\":\"kg\",\"inventory_policy\":\"deny\"}],\"images\":[{\"id\":1,\"src\":\"http://img.example/a.jpg\",\"variant_ids\":[]}]},"
            + "{\"id\":6,\"title\":\"Cup\",\"variants\":[{\"id\":61,\"title\":\"Blue\",\"price\":\"4.00\",\"inventory_quantity\":1,\"weight_unit\":\"kg\",\"inventory_policy\":\"deny\"}],\"images\":[]}]}";

        /// <summary>
        /// Polls up to 200 times at 50 ms, about 10 seconds, and fails if the task has not
        /// finished; it does not queue the task.
        /// </summary>
        private static void RunToEnd(GTATask task)
        {
            for (var i = 0; i < 200 && task.State != TaskState.Finish; i++)
                Thread.Sleep(50);
            Assert.Equal(TaskState.Finish, task.State);
        }

        [Fact]
        public void Downloading_all_products_saves_them_once_and_a_second_download_replaces_them()
        {
            var shop = new OnlineShop { ShopId = ShopIds.Next(), ShopType = ShopType.Shopify, ShopIdentity = "797979", Authrized = true, Currency = "USD" };
            try
            {
                using (var server = new LocalServer(18113, r =>
                    r.Path == "/Api/Member/SearchAuthrzeInfo" ? LocalServer.Json(Member) : LocalServer.Json(r.Path.EndsWith("/collects.json") ? "{\"collects\":[]}" : Products)))
                {
                    var bll = ProductBLL.CreateInstance(shop);
                    // Datas is null until the first local load ends; the download waits for it.
                    for (var i = 0; i < 200 && bll.Datas == null; i++)
                        Thread.Sleep(50);
                    RunToEnd(bll.DownloadProduct(true));
                    // The token from Member's nested AccessToken goes out as the
                    // X-Shopify-Access-Token header.
                    Assert.Equal("tok-79", server.Requests.Last().Headers["X-Shopify-Access-Token"]);
                    var first = bll.Datas.OrderBy(p => p.ProductId).ToArray();
                    Assert.Equal(new long?[] { 5, 6 }, first.Select(p => p.ProductId));
                    Assert.Equal("http://img.example/a.jpg", first[0].Image);
                    Assert.Equal(ShopifyProOnlineStatu.published, first[0].OnlineStatus);

                    // The same online products match the saved rows by ProductId: no new rows.
                    RunToEnd(bll.DownloadProduct(true));
                    Assert.Equal(first.Select(p => p.LocalId), bll.Datas.OrderBy(p => p.ProductId).Select(p => p.LocalId));
                    // The matched row keeps its content after the second download.
                    Assert.Equal("Cup", bll.QureyLocalProductById(first[1].LocalId).Subject);
                }
            }
            finally
            {
                // Pools are cleared first so open SQLite connections do not block deleting the
                // folder.
                System.Data.SQLite.SQLiteConnection.ClearAllPools();
                Directory.Delete(shop.GetShopDBPath(true), true);
            }
        }
    }
}
