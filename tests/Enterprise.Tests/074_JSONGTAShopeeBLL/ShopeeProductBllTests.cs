/*
 * Drives the Shopee product and discount business objects against two local HTTP listeners, one
 * standing in for Shopee and one for the account server, and checks both what was sent and what
 * ended up in the shop's local database. Each product test builds a shop, makes it the program's
 * current shop, waits for the business object's first load, runs the job, then waits for the
 * trailing category check so no request lands on a later test's listener. The shop's database
 * folder is removed in a finally block, with retries while SQLite still holds it.
 */
using System.IO;
using System.Linq;
using System.Threading;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using MS.Shopee.Sdk2;
using Xunit;

namespace Enterprise.Tests.ShopeeBLL
{
    /// <summary>
    /// 074's product jobs against Shopee on Shopee:Host (port 18089) and the account server at apiUri (port 18015).
    /// </summary>
    public class ShopeeProductBllTests
    {
        /// <summary>
        /// Runs once before the class is first used, so every test starts with the Shopee
        /// configuration created and WebUtility.OptimalRoute already called; the discarded read of
        /// ShopeeConfig.Instance is there only to create it.
        /// </summary>
        static ShopeeProductBllTests()
        {
            _ = ShopeeConfig.Instance;
            WebUtility.OptimalRoute();
        }

        /// <summary>
        /// Canned get_item_base_info reply for item 501; the sync test expects Price 10.0, the
        /// current_price, not the original_price of 12.5, and Stock 7 from seller_stock.
        /// </summary>
        private const string Detail = @"{""response"":{""item_list"":[{""item_id"":501,""category_id"":100,""item_name"":""Enamel mug"",""description"":""A mug"",
            ""item_sku"":""MUG-1"",""create_time"":1700000000,""update_time"":1700000100,""condition"":""NEW"",""item_status"":""NORMAL"",""has_model"":false,
            ""description_type"":""normal"",""image"":{""image_id_list"":[""i1""],""image_url_list"":[""http://img.example/1.jpg""]},
            ""price_info"":[{""currency"":""MYR"",""original_price"":12.5,""current_price"":10.0}],""stock_info_v2"":{""seller_stock"":[{""stock"":7}]}}]}}";

        /// <summary>
        /// Each call takes its ShopId from ShopIds.Next(); the access token, MYR currency and MY
        /// site are what the Shopee calls run with, and GetShopDBPath derives the database folder
        /// from this shop.
        /// </summary>
        private static OnlineShop Shop()
        {
            return new OnlineShop { ShopId = ShopIds.Next(), ShopType = ShopType.Shopee, ShopIdentity = "74074", Nickname = "Shopee 074", AccessToken = "at-074", Authrized = true, Currency = "MYR", ShopSite = ShopSite.MY };
        }

        /// <summary>
        /// Polls every 50 ms for up to 200 rounds, about 10 seconds, then fails the test if the
        /// task has not reached Finish; it does not start the task itself.
        /// </summary>
        private static void RunToEnd(GTATask task)
        {
            for (var i = 0; i < 200 && task.State != TaskState.Finish; i++)
                Thread.Sleep(50);
            Assert.Equal(TaskState.Finish, task.State);
        }

        /// <summary>
        /// A check may still be writing its marks to the shop's database, so the folder goes once that write lets go.
        /// </summary>
        private static void DeleteShopDb(OnlineShop shop)
        {
            // The loop ends once the folder is gone, and each round releases pooled SQLite
            // connections before deleting. An IOException is swallowed and retried after 50 ms
            // only while i is below 40, so after about 2 seconds of failures the exception reaches
            // the test.
            for (var i = 0; Directory.Exists(shop.GetShopDBPath(true)); i++)
            {
                System.Data.SQLite.SQLiteConnection.ClearAllPools();
                try { Directory.Delete(shop.GetShopDBPath(true), true); }
                catch (IOException) when (i < 40) { Thread.Sleep(50); }
            }
        }

        [Fact]
        public void Syncing_all_products_pages_the_ids_then_saves_each_detail_locally()
        {
            var shop = Shop();
            JSON.GTA.AppContext.CurrentShop = shop; // as when the shop is picked in the start
            try
            {
                // The account server answers "null" to GetShopeeCustom and an empty array to
                // anything else; the Shopee listener serves a one-page item list (has_next_page
                // false), the detail above, and an error body for every other path.
                using (new LocalServer(18015, r => LocalServer.Json(r.Path.EndsWith("/GetShopeeCustom") ? "null" : "[]")))
                using (var shopee = new LocalServer(18089, r =>
                    r.Path.EndsWith("/product/get_item_list") ? LocalServer.Json(@"{""response"":{""item"":[{""item_id"":501,""item_status"":""NORMAL""}],""has_next_page"":false,""total_count"":1}}")
                    : r.Path.EndsWith("/product/get_item_base_info") ? LocalServer.Json(Detail)
                    : LocalServer.Json(@"{""error"":""error_not_found"",""message"":""not served here""}")))
                {
                    var bll = ProductBLL.CreateInstance(shop);
                    // Datas stays null until the first local load fills it; the test waits for it,
                    // up to about 10 seconds, before downloading.
                    for (var i = 0; i < 200 && bll.Datas == null; i++)
                        Thread.Sleep(50);
                    RunToEnd(bll.DownloadProduct(true, ProductOnlineStatus.NORMAL));

                    // The first list request must carry the status filter and offset 0, so paging
                    // starts at the beginning.
                    var list = shopee.Requests.First(r => r.Path.EndsWith("/product/get_item_list"));
                    Assert.Equal("NORMAL", list.Query["item_status"]);
                    Assert.Equal("0", list.Query["offset"]);
                    // Single() also checks that the one listed id produced exactly one local row.
                    var saved = bll.Datas.Single();
                    Assert.Equal(501, saved.ProductId);
                    var product = bll.QureyLocalProductById(saved.ProLocalId);
                    Assert.Equal("Enamel mug", product.Subject);
                    Assert.Equal(7, product.Stock);
                    Assert.Equal(10.0, product.Price);
                    // the saved product is checked on a worker whose last Shopee call asks for the category's shipping-day
                    // limits: the check ends here, not against a later test's server on the same port
                    shopee.WaitFor("/product/get_dts_limit");
                }
            }
            finally
            {
                DeleteShopDb(shop);
            }
        }

        private static ShopeeProduct NewProduct()
        {
            return new ShopeeProduct
            {
                Subject = "Enamel mug 350ml",
                Detail = "A white enamel mug",
                CategoryId = 100,
                Price = 10,
                Stock = 5,
                Weight = 0.4,
                Condition = ProductConditionType.NEW,
                DescriptionType = ProductDescriptionType.normal,
                Images = new[] { new ShopeeProImage("http://cf.shopee.example/mug.jpg") },
                Logistics = new[] { new ShopeeLogistics { LogisticsId = 2000, IsEnabled = true } },
            };
        }

        [Fact]
        public void Publishing_posts_the_new_item_and_keeps_its_id_or_the_Shopee_error_on_the_local_product()
        {
            var shop = Shop();
            JSON.GTA.AppContext.CurrentShop = shop; // as when the shop is picked in the start
            // Read by the listener's handler on each request, so setting it to true later makes
            // the same listener reject add_item without restarting it.
            var reject = false;
            try
            {
                // UploadShopeeCustom answers true; on the Shopee side get_attributes returns an
                // empty attribute list.
                using (new LocalServer(18015, r => LocalServer.Json(r.Path.EndsWith("/UploadShopeeCustom") ? "true" : "[]")))
                using (var shopee = new LocalServer(18089, r =>
                    r.Path.EndsWith("/product/add_item") ? LocalServer.Json(reject ? @"{""error"":""error_param"",""message"":""category is invalid""}" : @"{""response"":{""item_id"":9001}}")
                    : r.Path.EndsWith("/product/get_attributes") ? LocalServer.Json(@"{""response"":{""attribute_list"":[]}}")
                    : LocalServer.Json(@"{""error"":""error_not_found"",""message"":""not served here""}")))
                {
                    var bll = ProductBLL.CreateInstance(shop);
                    for (var i = 0; i < 200 && bll.Datas == null; i++)
                        Thread.Sleep(50);

                    var product = NewProduct();
                    // The product's ErrorMessage is the assertion's text, so a failed publish
                    // shows its reason.
                    Assert.True(bll.ReleaseProduct(product), product.ErrorMessage);
                    // Last() picks the most recent add_item body, the one this ReleaseProduct
                    // sent.
                    var sent = Newtonsoft.Json.Linq.JObject.Parse(shopee.Requests.Last(r => r.Path.EndsWith("/product/add_item")).Body);
                    Assert.Equal("Enamel mug 350ml", (string)sent["item_name"]);
                    Assert.Equal(100, (int)sent["category_id"]);
                    // The id 9001 from the add_item response is written back onto the same product
                    // object, and the local row is marked Normal.
                    Assert.Equal(9001, product.ProductId);
                    Assert.Equal(ProductLocalStatus.Normal, bll.QureyLocalProductById(product.ProLocalId).LocalStatus);

                    reject = true;
                    var refused = NewProduct();
                    // A Shopee error reply makes ReleaseProduct return false, yet the product is
                    // still saved locally with Failed status and the reply's message.
                    Assert.False(bll.ReleaseProduct(refused));
                    var kept = bll.QureyLocalProductById(refused.ProLocalId);
                    Assert.Equal(ProductLocalStatus.Failed, kept.LocalStatus);
                    Assert.Contains("category is invalid", kept.ErrorMessage);
                    shopee.WaitFor("/product/get_dts_limit", 2); // both saved products' checks, as in the sync test
                }
            }
            finally
            {
                DeleteShopDb(shop);
            }
        }

        [Fact]
        public void An_ended_discount_leaves_the_running_category()
        {
            var shop = Shop();
            // Every path except end_discount returns one ongoing discount, id 77, with more set to
            // false, so InitDiscount sees a single page.
            using (var shopee = new LocalServer(18089, r => r.Path.EndsWith("/end_discount")
                ? LocalServer.Json(@"{""response"":{""discount_id"":77,""modify_time"":1767230000}}")
                : LocalServer.Json(@"{""response"":{""more"":false,""discount_list"":[{""discount_id"":77,""discount_name"":""Spring"",""status"":""ongoing"",""start_time"":1767225600,""end_time"":1767830400}]}}")))
            {
                var bll = JSON.GTA.Shopee.BLL.MarketingBLL.CreateInstance(shop);
                bll.InitDiscount();
                // Filter tests a discount against SelectedCategory, so the ongoing category is
                // chosen first; Filter is true before the end call and false after it.
                bll.SelectedCategory = bll.Categories.Single(c => c.LocalState == JSON.GTA.Shopee.Entity.Marketing.DiscountStatus.ongoing);
                var discount = bll.DiscountInfos.Single();
                Assert.True(bll.Filter(discount));

                Assert.True(bll.EndDiscount(discount));
                // The end_discount request body carries the id as discount_id.
                Assert.Equal("77", Newtonsoft.Json.Linq.JObject.Parse(shopee.Requests.Last(r => r.Path.EndsWith("/end_discount")).Body)["discount_id"].ToString());
                Assert.False(bll.Filter(discount));
            }
        }
    }
}
