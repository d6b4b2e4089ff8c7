using System;
using System.IO;
using System.Linq;
using System.Threading;
using Enterprise.Tests.AccountStandIn;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BLL;
using JSON.GTA.Lazada.DAL;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Lazada.Entity.Marketing;
using Xunit;

namespace Enterprise.Tests.LazadaBll
{
    /// <summary>
    /// The Lazada business layer through the Lazada API against the local gateway (Lazada:Host, port 18087).
    /// </summary>
    public class LazadaBllTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets a shop id from the current
        /// ticks and a separate database folder; the site MY is the one the marketing test's
        /// currency assert relies on.
        /// </summary>
        private readonly OnlineShop _shop = new OnlineShop(DateTime.Now.Ticks, ShopType.Lazada, "MY_1") { AccessToken = "tok", ShopSite = ShopSite.MY };

        public void Dispose()
        {
            // Pooled SQLite connections keep the files open, and clearing the pools first lets the
            // folder be deleted; a folder that is missing or still locked raises IOException,
            // which is ignored so cleanup never fails a test.
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            try { Directory.Delete(_shop.GetShopDBPath(true), true); } catch (IOException) { }
        }

        private ProductBLL Products()
        {
            JSON.GTA.Utilities.WebUtility.OptimalRoute();
            // signed in, with the account's marks and the shop's default watermark read as the product page has them
            JSON.GTA.AppContext.SetAccount(new MemberInfo { Id = 9, Account = "lazada", Password = "pw" }, null, new OnlineShop[0]);
            // Any path ending in GetMarks gets an empty array and every other path a success with
            // null data, so the marks and the watermark come back empty.
            using (new LocalServer(18015, r => r.Path.EndsWith("GetMarks") ? LocalServer.Json("[]") : LocalServer.Json("{\"IsSuccess\":true,\"Data\":null}")))
            {
                var marks = JSON.GTA.BLL.MarkBLL.Instance;
                JSON.GTA.BLL.WatermarkTemplateDefaultBLL.EnsureInstance(_shop);
            }
            var bll = ProductBLL.CreateInstance(_shop);
            // as the product page does, act once the shop's local list has loaded
            for (int i = 0; i < 400 && (bll.IsWaiting || bll.Datas == null); i++) Thread.Sleep(50);
            return bll;
        }

        /// <summary>
        /// Polls the condition up to 100 times at 50 ms, about 5 seconds; on timeout it returns
        /// quietly and the assert that follows reports the failure.
        /// </summary>
        private static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(50);
        }

        [Fact]
        public void DownloadByProductIds_SavesTheMarketplaceProductLocally()
        {
            const string json = "{\"code\":\"0\",\"data\":{\"item_id\":555,\"primary_category\":42,\"status\":\"Active\",\"updated_time\":\"0\"," +
                "\"attributes\":{\"name\":\"Lamp\",\"brand\":\"No Brand\"},\"images\":[]," +
                "\"skus\":[{\"SellerSku\":\"L-1\",\"SkuId\":9,\"price\":12.5,\"quantity\":3,\"Status\":\"active\"}]}}";
            using (var server = new LocalServer(18087, json))
            {
                var bll = Products();
                // The task's action does nothing; the task only carries the message the download
                // writes into it.
                var task = new JSON.GTA.Tasks.GTATask("sync", new Action(() => { }));
                bll.DownloadByProductIds(new long[] { 555 }, task);

                // The message the task holds once the download has finished.
                Assert.Equal("同步完成", task.Message);
                var row = bll.Datas.Single(p => p.ProductId == 555);
                Assert.Equal("Lamp", row.Subject);
                // Read back through the DAL so the asserts cover what was written to the shop's
                // database, not only the in-memory row; the gateway's status Active is stored as
                // Live.
                var stored = DALFactory.EnsureInstance.CreateProductDAL(_shop).GetOneProduct(row.ProLocalId, new MemberMark[0]);
                Assert.Equal("L-1", stored.SkuPrices.Single().SellerSku);
                Assert.Equal(ProductOnlineStatus.Live, stored.ProductStatus);
                // the saved product is checked on a worker whose last gateway call reads its category's attributes:
                // the check ends here, not against a later test's gateway on the same port
                server.WaitFor("/rest/category/attributes/get");
            }
        }

        [Fact]
        public void SyncedProductWithASmallPicture_GetsTheMainPictureMarkOfTheStandIn()
        {
            string store = Path.Combine(Path.GetTempPath(), "AccountServer-lazada-marks.json"), picture = "/small-" + _shop.ShopId + ".png";
            File.Delete(store);
            byte[] png;
            // A 400 by 400 PNG serves as the product's small main picture.
            using (var bitmap = new System.Drawing.Bitmap(400, 400))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                png = stream.ToArray();
            }
            var latin1 = System.Text.Encoding.GetEncoding(28591);
            string json = "{\"code\":\"0\",\"data\":{\"item_id\":556,\"primary_category\":42,\"status\":\"Active\",\"updated_time\":\"0\",\"attributes\":{\"name\":\"Lamp\"}," +
                "\"images\":[\"http://127.0.0.1:18087" + picture + "\"],\"skus\":[{\"SellerSku\":\"L-2\",\"SkuId\":9,\"price\":12.5,\"quantity\":3,\"Status\":\"active\"}]}}";
            var marks = typeof(JSON.GTA.BLL.MarkBLL).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            var before = marks.GetValue(null);
            // The picture path gets the PNG, every other path the product answer, both encoded as
            // Latin-1.
            using (new LocalServer(18087, r => (200, r.Path == picture ? latin1.GetString(png) : json), latin1))
            {
                var bll = Products();
                try
                {
                    marks.SetValue(null, null); // the member's marks as the stand-in gives them
                    using (new AccountServer.Server("http://127.0.0.1:18015/", store))
                    {
                        bll.DownloadByProductIds(new long[] { 556 }, new JSON.GTA.Tasks.GTATask("sync", new Action(() => { })));
                        var row = bll.Datas.Single(p => p.ProductId == 556);
                        // The mark arrives on the row after the download returns, so the test
                        // waits for the expected SeqId instead of reading at once.
                        WaitFor(() => row.Marks != null && row.Marks.Any(m => m.SeqId == 288304));
                        // Single also proves the row carries exactly one mark.
                        Assert.Equal(288304, row.Marks?.Single().SeqId);
                    }
                }
                finally
                {
                    marks.SetValue(null, before);
                }
            }
            File.Delete(store);
        }

        /// <summary>
        /// A local product in a leaf category with a main picture on disk, as the editor saves one.
        /// </summary>
        private LazadaProduct LocalProduct()
        {
            // Named by shop id under the temp folder, so each test writes its own picture file.
            var picture = Path.Combine(Path.GetTempPath(), "lazada-main-" + _shop.ShopId + ".png");
            using (var bitmap = new System.Drawing.Bitmap(400, 400))
                bitmap.Save(picture, System.Drawing.Imaging.ImageFormat.Png);
            // Category 42 is stored as a leaf in the shop's list, so the product's CategoryId
            // refers to a known leaf category.
            ProductCategoryBLL.CreateInstance(_shop).SaveCategoryList(new[] { new LazadaProductCategory { CategoryId = 42, CategoryName = "Lamps", Leaf = true } });
            // A fresh ProductIdentity and a SKU named from the shop id make each call's product
            // distinct.
            return new LazadaProduct
            {
                Subject = "Desk lamp",
                Brand = "No Brand",
                CategoryId = 42,
                ProductIdentity = Guid.NewGuid().ToString("N"),
                Images = new[] { new LazadaProImage(picture) },
                SkuPrices = Array.AsReadOnly(new[] { new LazadaSkuPrice { SellerSku = "DL-" + _shop.ShopId, Price = 20, Quantity = 5, Status = true } }),
            };
        }

        /// <summary>
        /// The image upload path answers with a marketplace picture URL; every other path, product
        /// create included, gets publishAnswer.
        /// </summary>
        private static (int, string) Gateway(LocalServer.Request request, string publishAnswer)
        {
            return (200, request.Path == "/rest/image/upload" ? "{\"code\":\"0\",\"data\":{\"image\":{\"url\":\"https://my-live.slatic.net/p/main.jpg\"}}}" : publishAnswer);
        }

        [Fact]
        public void ReleaseProduct_SendsTheLocalProductAndKeepsItsNewId()
        {
            // Create answers with item id 901, which the layer is expected to copy onto the
            // product.
            using (var server = new LocalServer(18087, r => Gateway(r, "{\"code\":\"0\",\"data\":{\"item_id\":901}}")))
            {
                var bll = Products();
                var product = LocalProduct();

                Assert.True(bll.ReleaseProduct(product));

                // Single fails if create was posted zero times or more than once; the product goes
                // out as JSON in the form field payload.
                var request = server.Requests.Single(r => r.Path == "/rest/product/create");
                var payload = request.Form["payload"];
                Assert.Contains("Desk lamp", payload);
                Assert.Contains("DL-" + _shop.ShopId, payload);
                Assert.Contains("\"PrimaryCategory\":42", payload);
                // The local picture file was uploaded, and the URL the upload answered replaces it
                // in the payload.
                Assert.Contains("https://my-live.slatic.net/p/main.jpg", payload);
                Assert.Equal(901, product.ProductId);
                // The row in the layer's list, found by the new id, is marked as released.
                Assert.Equal(ProductLocalStatus.AlreadyRelease, bll.Datas.Single(p => p.ProductId == 901).LocalStatus);
                server.WaitFor("/rest/category/attributes/get"); // the saved product's check, as in the download test
            }
        }

        [Fact]
        public void ReleaseProduct_GatewayRejection_KeepsTheProductAsFailedWithTheReason()
        {
            // Gateway error 500 with one detail for SellerSku whose message starts with code C019.
            const string rejection = "{\"code\":\"500\",\"message\":\"rejected\",\"detail\":[{\"field\":\"SellerSku\",\"code\":\"BIZ_CHECK_MANGROVE_RULE\",\"message\":\"C019: limit\"}]}";
            using (var server = new LocalServer(18087, r => Gateway(r, rejection)))
            {
                var bll = Products();
                var product = LocalProduct();

                Assert.False(bll.ReleaseProduct(product));

                // No id is set when create is rejected, and the product is kept in the failed
                // state.
                Assert.Null(product.ProductId);
                Assert.Equal(ProductLocalStatus.PublishFail, product.LocalStatus);
                // The gateway's answer holds no Chinese text, so this message is one the layer
                // maps the rejection to.
                Assert.Contains("已达当日店铺发布产品上限", product.ErrorMessage);
                server.WaitFor("/rest/category/attributes/get"); // the saved product's check, as in the download test
            }
        }

        [Fact]
        public void MarketingGetList_ReadsTheShopsFlexiCombos()
        {
            // One flexi combo, id 31, allowing 100 orders of which 4 are used; the answer names no
            // currency.
            const string json = "{\"success\":true,\"code\":\"0\",\"data\":{\"total\":1,\"data_list\":[{\"id\":31,\"name\":\"Buy 2\",\"apply\":\"ENTIRE_SHOP\",\"criteria_type\":\"QUANTITY\"," +
                "\"discount_type\":\"money\",\"order_numbers\":100,\"order_used_numbers\":4,\"status\":\"ONGOING\",\"start_time\":1700000000000,\"end_time\":1800000000000}]}}";
            using (var server = new LocalServer(18087, json))
            {
                var bll = new MarketingBLL(_shop);
                // The test waits until Discounts is set before reading it.
                bll.GetList();
                WaitFor(() => bll.Discounts != null);

                // The last request the gateway saw is the flexi-combo list call.
                Assert.Equal("/rest/promotion/flexicombo/list", server.Requests.Last().Path);
                var combo = Assert.Single(bll.Discounts);
                Assert.Equal(31, combo.Id);
                Assert.Equal("Buy 2", combo.Name);
                Assert.Equal(100, combo.OrderNumbers);
                Assert.Equal(1, bll.Total);
                // The answer has no currency, so MYR does not come from it; the shop here is on
                // site MY.
                Assert.Equal("MYR", bll.Currency);
            }
        }

        [Fact]
        public void FitmentTemplate_SavedOnTheAccountServerAndReadBack()
        {
            // Signs in directly; this test uses no product layer or gateway.
            JSON.GTA.AppContext.SetAccount(new MemberInfo { Id = 9, Account = "lazada", Password = "pw" }, null, new OnlineShop[0]);
            using (new StandIn())
            {
                var bll = CarcasCadeBLL.CreateInstance();
                // The name carries the shop id so it differs from templates saved by other runs.
                var template = new CarcasCadeTemplate
                {
                    TemplateName = "Honda " + _shop.ShopId,
                    TemContext = new CarcasCadeTemplateData { CarcasCadeId = 77, CarcasCadeDatas = new[] { new LazadaCascadeProp { PropValueName = "Civic" } } }
                };

                Assert.True(bll.Save(template));
                // The asserts check the list that Load fills, with the id the save was given.
                bll.Load();

                var saved = bll.CarcasCadeTemplateDatas.Single(t => t.TemplateName == template.TemplateName);
                Assert.True(saved.Id > 0);
                Assert.Equal(77, saved.TemContext.CarcasCadeId);
                Assert.Equal("Civic", saved.TemContext.CarcasCadeDatas.Single().PropValueName);
                // A second template with the same name is refused with an exception, not with
                // false.
                Assert.Throws<Exception>(() => bll.Save(new CarcasCadeTemplate { TemplateName = template.TemplateName, TemContext = template.TemContext }));
            }
        }

        [Fact]
        public void ReopenedProductPage_ShowsTheRowsItsDatabaseHolds()
        {
            string store = Path.Combine(Path.GetTempPath(), "AccountServer-lazada-page.json");
            File.Delete(store);
            // the account-server stand-in on the tests' apiUri and watermarkTemplateApi, also as the download folder
            using (var standIn = new AccountServer.Server("http://127.0.0.1:18015/", store))
            {
                JSON.GTA.Utilities.WebUtility.OptimalRoute();
                typeof(JSON.GTA.Utilities.WebUtility).GetField("_openUri", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, standIn.Address);
                JSON.GTA.AppContext.SetAccount(new MemberInfo { Id = 9, Account = "lazada", Password = "pw" }, null, new OnlineShop[0]);
                // an earlier session's two products in the shop's database
                var dal = DALFactory.EnsureInstance.CreateProductDAL(_shop);
                // Two products are saved straight through the DAL before any layer exists, as an
                // earlier session would have left them.
                dal.SaveProduct(LocalProduct());
                dal.SaveProduct(LocalProduct());

                var bll = ProductBLL.CreateInstance(_shop);
                // Same wait as in Products(): up to about 20 seconds for the list to load.
                for (int i = 0; i < 400 && (bll.IsWaiting || bll.Datas == null); i++) Thread.Sleep(50);

                // Exactly the two stored rows, none dropped or doubled.
                Assert.Equal(2, bll.Datas.Count);
            }
            JSON.GTA.Utilities.WebUtility.OptimalRoute();
            File.Delete(store);
        }

        [Fact]
        public void CaptureMappings_KeptPerCategoryAndReadBackForTheNextCapture()
        {
            // The common database outlives the test, so the category id comes from the shop id to
            // keep runs apart: ShopId % 100000 keeps the last five digits, e.g. 638400000000045678
            // gives 45678.
            var bll = ProductCategoryBLL.CreateInstance(_shop);
            long category = _shop.ShopId % 100000;
            try
            {
                bll.SaveLazadaProductMapping(new LazadaProductMapping { ProductCategoryId = category, SourceAttrName = "材质", SourceAttrValue = "棉", TargetAttrName = "material", TargetAttrValue = "Cotton" });
                // A second save for the same category and attribute leaves only its own value:
                // just Blue is read back below.
                bll.SaveAttribute(category, "color_family", "颜色", new System.Collections.Generic.List<LazadaAttribute> { new LazadaAttribute { AttrName = "红色", AttrValue = "Red" } });
                bll.SaveAttribute(category, "color_family", "颜色", new System.Collections.Generic.List<LazadaAttribute> { new LazadaAttribute { AttrName = "蓝色", AttrValue = "Blue" } });

                var mapping = bll.SelectMapping(category, "材质", "棉");
                Assert.Equal("material", mapping.TargetAttrName);
                Assert.Equal("Cotton", mapping.TargetAttrValue);
                // Mappings are kept per category: the next id finds nothing.
                Assert.Null(bll.SelectMapping(category + 1, "材质", "棉"));
                // Both saves used the same source name, which is read back once.
                Assert.Equal(new[] { "颜色" }, bll.ReadAttributeName(category, "color_family"));
                var value = Assert.Single(bll.ReadAttributeValue(category, "color_family", "颜色"));
                Assert.Equal("蓝色", value.AttrName);
                Assert.Equal("Blue", value.AttrValue);
            }
            finally
            {
                // The mappings are kept in the platform's common database, which every Lazada shop shares.
                using (var con = new System.Data.SQLite.SQLiteConnection(_shop.CommonDBConnStr))
                using (var delete = con.CreateCommand())
                {
                    con.Open();
                    // Removes this test's rows from both mapping tables, matched by site and
                    // category.
                    delete.CommandText = "delete from LazadaAttributeMapping where ShopIdentity=@Site and ProductCategoryId=@Id; delete from LazadaSkuAttributeMapping where ShopIdentity=@Site and ProductCategoryId=@Id";
                    // ShopIdentity holds the site name, here MY.
                    delete.Parameters.AddWithValue("@Site", _shop.ShopSite.ToString());
                    delete.Parameters.AddWithValue("@Id", category);
                    delete.ExecuteNonQuery();
                }
            }
        }
    }
}
