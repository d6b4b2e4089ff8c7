/*
 * Drives the Shopyy product BLL against a LocalServer on the port named in the shop's identity, so
 * each request the plug-in makes gets a canned reply that the test controls. Each test gets a
 * fresh shop and waits for the BLL to load. It then queues work as GTATask objects on the
 * TaskEngine and polls until they finish. Finally it checks the request the server recorded and
 * what the BLL saved locally. Dispose releases pooled SQLite connections before deleting the
 * shop's database directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using JSON.GTA.API.Contract;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.PMS;
using JSON.GTA.Shopyy.BatchEdit;
using JSON.GTA.Shopyy.BatchEdit.Model;
using JSON.GTA.Shopyy.BLL;
using JSON.GTA.Shopyy.Entity;
using JSON.GTA.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.Shopyy
{
    /// <summary>
    /// The Shopyy plug-in's product jobs as its products page runs them, through its BLL (part 127): sync, publish and
    /// its error answer, a batch-edit model, moving products in. A Shopyy shop's identity is its API domain: this listener.
    /// </summary>
    [Collection("LocalServer")]
    public class ShopyyPluginTests : IDisposable
    {
        private const int Port = 18081;

        /// <summary>
        /// xUnit builds a new instance per test, so each test gets a new shop id and a separate
        /// database path.
        /// </summary>
        private readonly OnlineShop _shop = NewShop();

        private static OnlineShop NewShop()
        {
            // The publish test checks that this access token value is sent as the form's token
            // field.
            return new OnlineShop(ShopIds.Next(), ShopType.Shopyy, "127.0.0.1:" + Port) { AccessToken = "core", RefreshToken = "common", Authrized = true };
        }

        public void Dispose()
        {
            // Pooled connections can keep the database files open, so the pools are cleared first
            // or the recursive delete below could fail on files still in use.
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            if (Directory.Exists(_shop.GetShopDBPath(true)))
                Directory.Delete(_shop.GetShopDBPath(true), true);
        }

        /// <summary>
        /// Polls every 50 ms for at most 200 rounds, about ten seconds, until Datas exists and
        /// IsWait is false. It returns the BLL even if that limit runs out, and the later asserts
        /// then fail.
        /// </summary>
        private ProductBLL Loaded()
        {
            var bll = ProductBLL.CreateInstance(_shop);
            for (var i = 0; i < 200 && (bll.Datas == null || bll.IsWait); i++)
                Thread.Sleep(50);
            return bll;
        }

        /// <summary>
        /// Uses the same ten-second limit. The assert turns a task that never reached Finish into a
        /// failure, so later steps never read half-done state.
        /// </summary>
        private static void Run(GTATask task)
        {
            TaskEngine.AddTask(task);
            for (var i = 0; i < 200 && task.State != TaskState.Finish; i++)
                Thread.Sleep(50);
            Assert.Equal(TaskState.Finish, task.State);
        }

        /// <summary>
        /// A single-spec online product whose store code and single SKU code are both C-1, with its
        /// main image repeated as its only other image. A test that needs a second product changes
        /// both codes.
        /// </summary>
        private static ShopyyProduct Mug(double price)
        {
            return new ShopyyProduct
            {
                Subject = "Mug", StoreCode = "C-1", CategoryPath = "Kitchen", Price = price, RackStatus = ProductOnlineStatus.Online,
                SpecType = ProductSpecStatus.Single, SingleSkuCode = "C-1", MainImage = "http://img.example/main.jpg",
                OtherImages = new[] { new ShopyyProImage("http://img.example/main.jpg") }
            };
        }

        /// <summary>
        /// Builds a goods-list reply with code 0 and one item whose numbers are strings. The id
        /// also forms the code number, so Goods("7", "Mug") gives id 7 and codeno C-7.
        /// </summary>
        private static string Goods(string id, string name)
        {
            return new JObject
            {
                ["code"] = 0,
                ["data"] = new JArray(new JObject
                {
                    ["id"] = id, ["store_id"] = "1", ["base_name"] = name, ["brand_id"] = "3", ["goods_type_id"] = "0", ["category_id"] = "12",
                    ["codeno"] = "C-" + id, ["image"] = "http://img.example/main.jpg", ["price"] = "9.5", ["cost_price"] = "4", ["market_price"] = "12",
                    ["listorder"] = "1", ["status"] = "1", ["up_time"] = "1700000000", ["create_time"] = "0", ["visit_counts"] = "5", ["buy_counts"] = "2",
                    ["wishlist_counts"] = "0", ["comment_counts"] = "0", ["comment_value"] = "0", ["stock_nums"] = "7", ["sale_mode"] = "0", ["spec_mode"] = "0",
                    ["is_diy_remark"] = "0", ["weight"] = "200", ["is_free_shipping"] = "1", ["special_offer_id"] = "0", ["is_bookable"] = "0",
                    ["category_name"] = "Cups", ["tags"] = new JArray("mug"), ["images"] = new JArray(), ["category_path_name"] = new JArray("Kitchen", "Cups"),
                    ["detail"] = "<p>Mug</p>", ["images_album"] = new JObject(), ["sku_options"] = new JArray(), ["sku"] = new JArray(), ["rel_goods"] = new JArray(),
                }),
            }.ToString();
        }

        [Fact]
        public void SyncAll_SavesTheShopsProductsLocally_AndASecondSyncUpdatesThem()
        {
            var bll = Loaded();
            using (var server = new LocalServer(Port, Goods("7", "Mug")))
            {
                Run(bll.DownloadProduct(true));
                Assert.Equal("/api-commonErp-goodsList.html", server.Requests.First().Path);
                Assert.Equal("1", server.Requests.First().Form["page_no"]);
                var first = bll.Datas.Single();
                Assert.Equal(7, first.ProductId);
                Assert.Equal("Mug", bll.QureyLocalProductById(first.ProLocalId).Subject);

                Run(bll.DownloadProduct(true));
                // The second sync matches the same remote id to the existing local row and keeps
                // its ProLocalId instead of adding a second product.
                Assert.Equal(first.ProLocalId, bll.Datas.Single().ProLocalId);
            }
        }

        [Fact]
        public void SyncAll_EndsWithoutAnErrorForAShopWithNoGoods_AndAfterAFullLastPage()
        {
            var bll = Loaded();
            var full = JObject.Parse(Goods("1", "Mug"));
            var goods = (JArray)full["data"];
            for (var id = 2; id <= 50; id++)
            {
                var copy = goods[0].DeepClone();
                copy["id"] = id.ToString();
                goods.Add(copy);
            }
            bool stocked = false;
            // Once stocked is set, page 1 gets fifty goods. Every other request, and every request
            // before that, gets an empty data list with count 0.
            using (var server = new LocalServer(Port, r => (200, stocked && r.Form["page_no"] == "1" ? full.ToString() : "{\"code\":0,\"count\":\"0\",\"data\":[]}")))
            {
                var task = new GTATask("同步全部产品", new Action<bool, GTATask>(bll.DownloadAll), true, true, true);
                Run(task);
                Assert.Equal("产品同步完成...成功数量：0 失败数量：0", task.Message);

                stocked = true;
                task = new GTATask("同步全部产品", new Action<bool, GTATask>(bll.DownloadAll), true, true, true);
                Run(task);
                // After a first page of fifty goods the sync asks for page 2, and the empty reply
                // there ends it with fifty saved.
                Assert.Equal("2", server.Requests.Last().Form["page_no"]);
                Assert.Equal("产品同步完成...成功数量：50 失败数量：0", task.Message);
            }
            Assert.Equal(50, bll.Datas.Count);
        }

        [Fact]
        public void BatchPublish_AddsTheProductToTheShop_OrKeepsTheShopsRefusalOnIt()
        {
            var bll = Loaded();
            Assert.True(bll.EnsureLocalLatest(Mug(9.5)));
            var local = bll.Datas.Single();
            using (var server = new LocalServer(Port, "{\"code\":0,\"goods_ids\":[\"77\"]}"))
            {
                // The argument list holds one element, the product array, which fills
                // ReleaseProductBatch's first parameter.
                Run(new GTATask("批量发布", new Action<ShopyyProductSimply[], GTATask>(bll.ReleaseProductBatch), true, true, new object[] { new[] { local } }));
                var request = server.Requests.Single();
                Assert.Equal("/api-erp-addGoods.html", request.Path);
                Assert.Equal("core", request.Form["token"]);
                Assert.Equal("Mug", (string)JArray.Parse(request.Form["goods_res"])[0]["base_name"]);
            }
            var published = bll.QureyLocalProductById(local.ProLocalId);
            // A successful publish stores the returned goods id, 77, as the product id and resets
            // the local status to None.
            Assert.Equal(77, published.ProductId);
            Assert.Equal(ProductLocalStatus.None, published.LocalStatus);

            var copy = Mug(3);
            // New store and SKU codes make this a second local product, which the lookup below
            // finds by its missing product id.
            copy.StoreCode = copy.SingleSkuCode = "C-2";
            Assert.True(bll.EnsureLocalLatest(copy));
            using (new LocalServer(Port, "{\"code\":1,\"msg\":[{\"codeno\":\"C-2\",\"msg\":\"codeno_already_exists\"}]}"))
                Run(new GTATask("批量发布", new Action<ShopyyProductSimply[], GTATask>(bll.ReleaseProductBatch), true, true, new object[] { new[] { bll.Datas.Single(p => p.ProductId == null) } }));
            var refused = bll.QureyLocalProductById(copy.ProLocalId);
            Assert.Null(refused.ProductId);
            Assert.Equal(ProductLocalStatus.PublishFail, refused.LocalStatus);
            // On code 1 the refused entry's codeno is kept, followed by CRLF and the plug-in's
            // text for codeno_already_exists. The product stays unpublished.
            Assert.Equal("C-2\r\n产品商家编码重复,请修改重新提交!", refused.ErrorMessage);
        }

        [Fact]
        public void BatchEdit_PriceModel_MultipliesThePriceAndTheProductIsSaved()
        {
            var bll = Loaded();
            Assert.True(bll.EnsureLocalLatest(Mug(4)));
            // PriceModel is loaded by name from the assembly that holds ActionItem and is
            // configured only through the IModel interface.
            var model = (IModel)Activator.CreateInstance(typeof(ActionItem).Assembly.GetType("JSON.GTA.Shopyy.BatchEdit.Model.PriceModel"));
            model.SelectedProcessorIndex = Array.FindIndex(model.Processors, p => p is MultiplyNumberProcessor);
            model.GetSelectedProcessor().SetArgument(2.5);
            var product = bll.QureyLocalProductById(bll.Datas.Single().ProLocalId);

            new ActionItem(model).Process(product);
            Assert.True(bll.EnsureLocalLatest(product, downloadImage: true, isDownload: false));

            // The price of 4 multiplied by the 2.5 set above gives the stored price 10.
            Assert.Equal(10, bll.QureyLocalProductById(product.ProLocalId).Price);
        }

        /// <summary>
        /// Product moving loads the plug-in's import by name (its import itself shows windows, so it is not run here).
        /// </summary>
        [Fact]
        public void ProductMoving_FindsThePlugInsImport()
        {
            Loaded();
            Assert.Equal("JSON.GTA.Shopyy.ViewModel.ProductImport", ProductImportToShop.CreateProductImport(_shop).GetType().FullName);
        }
    }
}
