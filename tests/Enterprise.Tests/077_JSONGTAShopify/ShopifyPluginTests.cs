/*
 * Runs the Shopify plug-in's product jobs the way its products page does: importing products moved
 * from another platform, publishing in batch, batch price edits, and exporting and importing data
 * packets. Each test gets a fresh shop, waits for the product list's first load, then either
 * queues a GTATask on the TaskEngine and polls it or calls the job directly, with LocalServer
 * listeners standing in for Shopify, the member server and the account server. Dispose clears
 * SQLite pools and removes the shop's database folder after every test. The LocalServer collection
 * keeps these tests from running at the same time as other classes in that collection.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using JSON.GTA.API.Contract;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.PMS;
using JSON.GTA.Shopify.BatchEdit;
using JSON.GTA.Shopify.BatchEdit.Model;
using JSON.GTA.Shopify.BLL;
using JSON.GTA.Shopify.DAL;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using NPOI.HSSF.UserModel;
using Xunit;

namespace Enterprise.Tests.Shopify
{
    /// <summary>
    /// The Shopify plug-in's product jobs as its products page runs them: moving products in, publishing, batch edit and
    /// data packets. ShopifyHost and ShopifyMemberUrl (app.config) point the SDK at the listener on 18113, apiUri at 18015.
    /// </summary>
    [Collection("LocalServer")]
    public class ShopifyPluginTests : IDisposable
    {
        /// <summary>
        /// Member-server reply whose AccessToken is itself an escaped JSON string holding DomainUrl
        /// and Token; the publish test checks that Token, tok-77, reaches Shopify as the
        /// X-Shopify-Access-Token header.
        /// </summary>
        private const string Member = "{\"Status\":true,\"Data\":{\"AccessToken\":\"{\\\"DomainUrl\\\":\\\"mug.example\\\",\\\"Token\\\":\\\"tok-77\\\"}\"}}";

        /// <summary>
        /// xUnit makes a new class instance for each test, so each test gets its own shop and
        /// Dispose cleans just that one.
        /// </summary>
        private readonly OnlineShop _shop = NewShop();

        private static OnlineShop NewShop()
        {
            return new OnlineShop { ShopId = ShopIds.Next(), ShopType = ShopType.Shopify, ShopIdentity = "777777", Authrized = true, Currency = "USD" };
        }

        public void Dispose()
        {
            // Pooled SQLite connections can keep the database files open, which would make the
            // folder delete fail.
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            if (Directory.Exists(_shop.GetShopDBPath(true)))
                Directory.Delete(_shop.GetShopDBPath(true), true);
        }

        /// <summary>
        /// The Blue variant costs price + 1, so Mug(9.5) yields 9.5 and 10.5, the prices the
        /// batch-edit test adds to.
        /// </summary>
        private static ShopifyProduct Mug(double price)
        {
            return new ShopifyProduct
            {
                Subject = "Mug",
                Tags = "kitchen",
                // The picture is fetched from its address when the product is sent to Shopify.
                Images = new[] { new ShopifyImage("http://127.0.0.1:18113/mug.jpg") },
                Variants = new ReadOnlyCollection<ShopifyVariantInfo>(new[]
                {
                    new ShopifyVariantInfo { VariantName = "Red", Price = price, Sku = "MUG-R", InventoryQuantity = 3 },
                    new ShopifyVariantInfo { VariantName = "Blue", Price = price + 1, Sku = "MUG-B", InventoryQuantity = 4 }
                })
            };
        }

        /// <summary>The shop's product list, once its first load has finished.</summary>
        private ProductBLL Loaded()
        {
            var bll = ProductBLL.CreateInstance(_shop);
            // Waits while Datas is null or IsWait is set, for up to 200 rounds of 50 ms.
            for (var i = 0; i < 200 && (bll.Datas == null || bll.IsWait); i++)
                Thread.Sleep(50);
            return bll;
        }

        private static void Run(GTATask task)
        {
            // These tasks are built in the test, so they are queued here before the polling
            // starts.
            TaskEngine.AddTask(task);
            for (var i = 0; i < 200 && task.State != TaskState.Finish; i++)
                Thread.Sleep(50);
            Assert.Equal(TaskState.Finish, task.State);
        }

        [Fact]
        public void ProductMoving_LoadsThePlugInsImport_AndMovedProductsLandInTheDraftBox()
        {
            Loaded();
            var import = ProductImportToShop.CreateProductImport(_shop);
            // CreateProductImport resolves the plug-in's own import type, checked by its full
            // name.
            Assert.Equal("JSON.GTA.Shopify.ViewModel.ProductImport", import.GetType().FullName);

            var moved = new PMSProduct("pms-1", "Steel bottle") { OnlineProductId = "501", Currency = "USD", Images = new[] { "http://img.example/b.jpg" } };
            System.Collections.Generic.Dictionary<string, string> ids;
            // The conversion reads the exchange rates the program loads once from the account server.
            var rates = typeof(RateHelper).GetField("_current", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            var before = rates.GetValue(null);
            try
            {
                WebUtility.OptimalRoute();
                using (new LocalServer(18015, "[{\"EnName\":\"USD\",\"CnName\":\"美元\",\"Rate\":700.0}]"))
                    ids = import.ImportProduct(new[] { moved }, NewShop(), true, _shop);
            }
            finally
            {
                rates.SetValue(null, before);
            }

            // The import saves into _shop, the fourth argument; the returned map pairs the online
            // id "501" with the new row's ProductIdentity.
            var saved = DALFactory.EnsureInstance.CreateProductDAL(_shop).GetAllProducts().Single();
            Assert.Equal(saved.ProductIdentity, ids["501"]);
            Assert.Equal("Steel bottle", saved.Subject);
            Assert.Equal(ProductLocalStatus.DraftBox, saved.LocalStatus);
            Assert.Equal("http://img.example/b.jpg", saved.Images.Single().ImageUrl);
        }

        [Fact]
        public void BatchPublish_CreatesTheProductOnline_OrKeepsShopifysErrorOnIt()
        {
            var bll = Loaded();
            var mug = Mug(9.5);
            mug.Vendor = "Kettle Co";
            // EnsureLocalLatest stores the product locally; Datas then holds its simple row, which
            // is what the batch job takes.
            Assert.True(bll.EnsureLocalLatest(mug));
            var local = bll.Datas.Single();
            // The member lookup returns the token, images.json returns an uploaded image, and
            // every other path, including the product create, returns product 901.
            using (var server = new LocalServer(18113, r =>
                r.Path == "/Api/Member/SearchAuthrzeInfo" ? LocalServer.Json(Member)
                : r.Path.EndsWith("/images.json") ? LocalServer.Json("{\"image\":{\"id\":7,\"src\":\"https://cdn.shopify.com/s/files/mug.jpg\"}}")
                : LocalServer.Json("{\"product\":{\"id\":901,\"title\":\"Mug\",\"variants\":[],\"images\":[]}}")))
            {
                // The job's one argument is the array of selected simple rows.
                Run(new GTATask("批量发布", new Action<ShopifyProductSimply[], GTATask>(bll.ReleaseProductBatch), true, true, new object[] { new[] { local } }));

                // Single() also asserts that only one product was created; the body carries the
                // second variant's SKU and the vendor set above.
                var create = server.Requests.Single(r => r.Method == "POST" && r.Path == "/admin/api/2023-04/products.json");
                Assert.Equal("tok-77", create.Headers["X-Shopify-Access-Token"]);
                Assert.Contains("\"title\":\"Mug\"", create.Body);
                Assert.Contains("\"sku\":\"MUG-B\"", create.Body);
                Assert.Contains("\"vendor\":\"Kettle Co\"", create.Body);
                var published = bll.QureyLocalProductById(local.LocalId);
                // The created id 901 and Online status are written back to the local row.
                Assert.Equal(901, published.ProductId);
                Assert.Equal(ShopifyProOnlineStatu.Online, published.OnlineStatus);
            }

            Assert.True(bll.EnsureLocalLatest(Mug(2)));
            // The first mug now has ProductId 901, so the row without one is the new mug.
            var second = bll.Datas.Single(p => p.ProductId == null);
            // This listener answers products.json with HTTP 422 and an errors object.
            using (new LocalServer(18113, r => r.Path == "/Api/Member/SearchAuthrzeInfo" ? LocalServer.Json(Member)
                : r.Path.EndsWith("/products.json") ? LocalServer.Json("{\"errors\":{\"title\":[\"can't be blank\"]}}", 422)
                : LocalServer.Json("{\"image\":{\"id\":8,\"src\":\"https://cdn.shopify.com/s/files/cup.jpg\"}}")))
            {
                Run(new GTATask("批量发布", new Action<ShopifyProductSimply[], GTATask>(bll.ReleaseProductBatch), true, true, new object[] { new[] { second } }));
            }
            var failed = bll.QureyLocalProductById(second.LocalId);
            // A refused create leaves ProductId unset, marks the row ErrorLocal and keeps
            // Shopify's message text.
            Assert.Null(failed.ProductId);
            Assert.Equal(ProductLocalStatus.ErrorLocal, failed.LocalStatus);
            Assert.Contains("can't be blank", failed.ErrorMessage);
        }

        [Fact]
        public void BatchEdit_PriceModel_AddsToEveryVariantAndSavesTheProduct()
        {
            var bll = Loaded();
            Assert.True(bll.EnsureLocalLatest(Mug(9.5)));
            // PriceModel is created by name from the assembly holding BatchEditHelper, and its
            // add-number processor is chosen by index.
            var model = (IModel)Activator.CreateInstance(typeof(BatchEditHelper).Assembly.GetType("JSON.GTA.Shopify.BatchEdit.Model.PriceModel"));
            model.SelectedProcessorIndex = Array.FindIndex(model.Processors, p => p is AddNumberProcessor);
            // Adds 1.25 to each variant: 9.5 becomes 10.75 and 10.5 becomes 11.75.
            model.GetSelectedProcessor().SetArgument(1.25);
            var edits = new[] { new ActionItem(model) };

            // BatchEditHelper.Exec takes the simple rows, the edit list and the shop; the task's
            // Message reports completion.
            var task = new GTATask("批量修改", new Func<ShopifyProductSimply[], ActionItem[], OnlineShop, GTATask, bool>(BatchEditHelper.Exec), true, false,
                new object[] { bll.Datas.ToArray(), edits, _shop });
            Run(task);

            var edited = bll.QureyLocalProductById(bll.Datas.Single().LocalId);
            Assert.Equal(new[] { 10.75, 11.75 }, edited.Variants.Select(v => v.Price));
            Assert.Equal("批量修改完成", task.Message);
        }

        [Fact]
        public void DataPacket_ExportWritesTheProductsSheetAndFiles_ImportStopsUnpurchased()
        {
            Loaded();
            var image = Path.Combine(_shop.GetShopDBPath(true), "local.jpg");
            // A three-byte local file is enough for the export to copy; the first image and the
            // detail's img point at it by file URI, while the second image stays remote.
            File.WriteAllBytes(image, new byte[] { 255, 216, 1 });
            var mug = Mug(9.5);
            mug.Images = new[] { new ShopifyImage(new Uri(image).AbsoluteUri), new ShopifyImage("http://img.example/2.jpg") };
            mug.Detail = "<p>Mug</p><img src=\"" + new Uri(image).AbsoluteUri + "\"/>";
            mug.ProductIdentity = "mug-1";
            DALFactory.EnsureInstance.CreateProductDAL(_shop).SaveProduct(mug);
            var packet = Path.Combine(_shop.GetShopDBPath(true), "out", "mugs.zip");
            Directory.CreateDirectory(Path.GetDirectoryName(packet));

            JSON.GTA.Shopify.DataPacket.DataPacket.Export(packet, new[] { ShopifyProductSimply.ProductConverSimply(mug) }, _shop);
            var unpacked = Path.Combine(_shop.GetShopDBPath(true), "unpacked");
            // The export may still be writing the zip, so extraction is retried every 50 ms; an
            // IOException drops any half-extracted folder so the Exists check keeps the loop
            // going.
            for (var i = 0; i < 200 && !Directory.Exists(unpacked); i++)
            {
                Thread.Sleep(50);
                try { ZipFile.ExtractToDirectory(packet, unpacked); } catch (IOException) { if (Directory.Exists(unpacked)) Directory.Delete(unpacked, true); }
            }

            // config.inf holds the platform number as text.
            Assert.Equal(((int)ShopType.Shopify).ToString(), File.ReadAllText(Path.Combine(unpacked, "config.inf")));
            // Row 1 is the first product row; cell 7 lists images comma-separated, a local image
            // by its file name under img and a remote one by URL, and cell 11 holds the detail
            // with its img src rewritten to the file name in imgDecription.
            var row = new HSSFWorkbook(File.OpenRead(Path.Combine(unpacked, "products.xls"))).GetSheetAt(0).GetRow(1);
            Assert.Equal("Mug", row.GetCell(1).StringCellValue);
            var images = row.GetCell(7).StringCellValue.Split(',');
            Assert.True(File.Exists(Path.Combine(unpacked, "img", images[0])));
            Assert.Equal("http://img.example/2.jpg", images[1]);
            var detailImage = Directory.GetFiles(Path.Combine(unpacked, "imgDecription")).Single();
            Assert.Equal("<p>Mug</p><img src=\"" + Path.GetFileName(detailImage) + "\"/>", row.GetCell(11).StringCellValue);

            var other = NewShop();
            try
            {
                WebUtility.OptimalRoute();
                // The account server reports the module as not purchased for every request.
                using (var server = new LocalServer(18015, r => LocalServer.Json("{\"IsPurchase\":false}")))
                {
                    JSON.GTA.Shopify.DataPacket.DataPacket.Import(packet, other);
                    // The import is a background task; tasks run in turn, so this one ends after it.
                    Run(new GTATask("导入之后", new Action<GTATask>(t => { })));
                    Assert.Contains(server.Requests, r => r.Path.EndsWith("/api/Member/VerifyModule") && r.Body.Contains("ImportProduct"));
                }
                // The unpurchased check stops the import, so the other shop gets no products.
                Assert.Empty(DALFactory.EnsureInstance.CreateProductDAL(other).GetAllProducts());
            }
            finally
            {
                System.Data.SQLite.SQLiteConnection.ClearAllPools();
                if (Directory.Exists(other.GetShopDBPath(true)))
                    Directory.Delete(other.GetShopDBPath(true), true);
            }
        }
    }
}
