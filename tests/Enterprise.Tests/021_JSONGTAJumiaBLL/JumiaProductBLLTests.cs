/*
 * Exercises ProductBLL for one Jumia shop with a fresh id. LoadedBLL sets an account and waits
 * while the BLL loads; during loading it fetches the category tree from the Jumia server on port
 * 18111 and Chinese category names from the vendor server on 18015. The tests then download
 * products into the shop's local store and publish a local draft as a feed. Dispose deletes the
 * shop's database folder and its site's categories.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Jumia.BLL;
using JSON.GTA.Jumia.DAL;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using Xunit;

namespace Enterprise.Tests.JumiaBLL
{
    /// <summary>
    /// The shop's product store filled from Jumia (port 18111) with the category names of the
    /// vendor's product service and the watermark setting (apiUri, port 18015).
    /// </summary>
    public class JumiaProductBLLTests : IDisposable
    {
        /// <summary>
        /// ShopIds.Next gives each instance its own id and so its own database folder.
        /// </summary>
        private readonly OnlineShop _shop = new OnlineShop { ShopId = ShopIds.Next(), ShopType = ShopType.Jumia, ShopSite = ShopSite.Kenya, Nickname = "bll-021", ShopAccount = "seller@x.example", AccessToken = "key1" };

        public void Dispose()
        {
            Directory.Delete(_shop.GetShopDBPath(true), true);
            // The platform's Common database is shared: only this shop site's categories go.
            DALFactory.EnsureInstance.CreateProductCategoryDAL(_shop).SaveProductCategory(null);
        }

        /// <summary>
        /// Polls every 50 ms for up to 20 seconds, then asserts once more so that a timeout fails
        /// the test.
        /// </summary>
        private static void WaitFor(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed < TimeSpan.FromSeconds(20))
                Thread.Sleep(50);
            Assert.True(done());
        }

        /// <summary>
        /// Home (1) has Kitchen (2) as its child; this Children.Category is a single object, not an
        /// array.
        /// </summary>
        private const string Tree = "{\"SuccessResponse\":{\"Body\":{\"Categories\":{\"Category\":[{\"Name\":\"Home\",\"CategoryId\":1,\"Children\":{\"Category\":{\"Name\":\"Kitchen\",\"CategoryId\":2}}}]}}}}";

        private static LocalServer Vendor()
        {
            // SelectChineseCategory gets 家居 for any name, and every other vendor call gets an
            // empty success envelope.
            return new LocalServer(18015, r => (200, r.Path.Contains("SelectChineseCategory") ? "{\"CategoryName\":\"家居\"}" : "{\"IsSuccess\":true,\"Data\":{}}"));
        }

        private static LocalServer Jumia(Func<string, string> answerByAction)
        {
            // GetCategoryTree always gets Tree and the settings file a null OssUrl; all other
            // actions are answered by answerByAction.
            return new LocalServer(18111, r => (200, r.Path.EndsWith("OssUrlConfig.json") ? "{\"OssUrl\":null}" : r.Query["Action"] == "GetCategoryTree" ? Tree : answerByAction(r.Query["Action"])));
        }

        private ProductBLL LoadedBLL()
        {
            WebUtility.OptimalRoute();
            // A logged-in member is set before the BLL is built. IsWait stays true while the BLL
            // loads, and the category tree is fetched during that time.
            JSON.GTA.AppContext.SetAccount(new MemberInfo { Id = 7, Account = "seller", Password = "pw" }, null, new OnlineShop[0]);
            var bll = ProductBLL.CreateInstance(_shop);
            WaitFor(() => !bll.IsWait);
            return bll;
        }

        [Fact]
        public void Downloading_all_products_loads_the_category_tree_and_stores_each_product_under_its_category()
        {
            const string products = "{\"SuccessResponse\":{\"Body\":{\"Products\":{\"Product\":[{\"SellerSku\":\"A1\",\"ParentSku\":\"P1\",\"Name\":\"Kettle\",\"Status\":\"active\","
                + "\"PrimaryCategory\":\"Kitchen\",\"Quantity\":\"3\",\"Price\":\"12.5\",\"ProductData\":{\"Model\":\"K1\"}}]}}}}";
            using (var vendor = Vendor())
            using (Jumia(action => products))
            {
                var bll = LoadedBLL();
                // Loading sent the tree's root name Home to the vendor to get its Chinese name.
                Assert.Contains(vendor.Requests, r => r.Path.EndsWith("SelectChineseCategory") && r.Body.Contains("\"CategoryName\":\"Home\""));

                // DownloadProduct returns the task that runs the download; the test waits until
                // that task reaches TaskState.Finish.
                var task = bll.DownloadProduct(true);
                WaitFor(() => task.State == TaskState.Finish);

                // The final message reports one product synchronised.
                Assert.Equal("产品同步完成...成功数量：1", task.Message);
                var row = bll.Datas.Single();
                // PrimaryCategory Kitchen is matched by name to id 2 from the tree, and the price
                // 12.5 is shown with two decimals.
                Assert.Equal(("Kettle", "P1", 2L, "A1", "12.50"), (row.Subject, row.ProductId, row.CategoryId, row.Sku, row.Price));
                var stored = DALFactory.EnsureInstance.CreateProductDAL(_shop).GetOneProduct(row.ProLocalId);
                // The stored product keeps ProductData's Model and takes Quantity 3 as its total.
                Assert.Equal(("K1", 3), (stored.Model, stored.TotalQuantity));
                // The vendor's Chinese name is stored with category 1.
                Assert.Equal("家居", DALFactory.EnsureInstance.CreateProductCategoryDAL(_shop).SelectProductCategoryName(1L).Single().CnName);
            }
        }

        [Fact]
        public void Publishing_a_local_product_sends_it_as_a_feed_and_keeps_it_as_under_review()
        {
            // FeedStatus answers Queued for feed F1, Image gets a bare head, and every other
            // action gets RequestId F1.
            using (Vendor())
            using (var jumia = Jumia(action => action == "FeedStatus" ? "{\"SuccessResponse\":{\"Body\":{\"FeedDetail\":{\"Feed\":\"F1\",\"Status\":\"Queued\"}}}}"
                : action == "Image" ? "{\"SuccessResponse\":{\"Head\":{}}}" : "{\"SuccessResponse\":{\"Head\":{\"RequestId\":\"F1\"}}}"))
            {
                var bll = LoadedBLL();
                var product = new JumiaProduct
                {
                    Subject = "Kettle",
                    CategoryId = 2,
                    LocalStatus = ProductLocalStatus.Draft,
                    Images = new[] { new JumiaProImage("http://img.example/a.jpg") },
                    ProductVariant = new ReadOnlyCollection<JumiaProductVariant>(new[] { new JumiaProductVariant { SellerSku = "A1", Price = 12.5, Quantity = 3 } }),
                };
                // EnsureLocalLatest stores the draft and sets its ProLocalId, which the release
                // step reads back by.
                Assert.True(bll.EnsureLocalLatest(product));

                Assert.True(bll.ReleaseProductData(bll.QureyLocalProductById(product.ProLocalId)));

                // Publishing sends ProductCreate and ProductUpdate, each followed by a FeedStatus
                // check, then Image. The settings-file request has no Action and is skipped along
                // with the tree calls.
                Assert.Equal(new[] { "ProductCreate", "FeedStatus", "ProductUpdate", "FeedStatus", "Image" }, jumia.Requests.Select(r => r.Query["Action"]).Where(a => a != "GetCategoryTree" && a != null));
                Assert.Contains("<SellerSku>A1</SellerSku>", jumia.Requests.First(r => r.Query["Action"] == "ProductCreate").Body);
                var stored = bll.QureyLocalProductById(bll.Datas.Single().ProLocalId);
                // Afterwards the product has its seller SKU A1 as ProductId, the feed id F1 as
                // RequestId and Changed as local status, and it is marked pending online.
                Assert.Equal(("A1", "F1", ProductLocalStatus.Changed), (stored.ProductId, stored.RequestId, stored.LocalStatus));
                Assert.Equal((ProductOnlineStatus?)ProductOnlineStatus.pending, stored.OnlineStatus);
            }
        }
    }
}
