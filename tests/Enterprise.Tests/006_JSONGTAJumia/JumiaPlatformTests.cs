using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Jumia.BatchEdit;
using JSON.GTA.Jumia.BatchEdit.Model;
using JSON.GTA.Jumia.BLL;
using JSON.GTA.Jumia.DAL;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.Jumia.ViewModel;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using Xunit;

namespace Enterprise.Tests.Jumia
{
    /// <summary>
    /// The Jumia plug-in's jobs as the program runs them: batch edit and products moved in from another
    /// shop. Jumia answers on Jumia:Host (port 18111), the vendor's product service (apiUri) on 18015.
    /// (The controller names WPF types in its members, so its shop form is followed through LoginBLL's tests.)
    /// </summary>
    public class JumiaPlatformTests : IDisposable
    {
        /// <summary>
        /// Site Ke and the key in AccessToken go with the shop to the plug-in. Nickname "ui-006" is
        /// checked later as the start of the batch task's title.
        /// </summary>
        private readonly OnlineShop _shop = new OnlineShop { ShopId = ShopIds.Next(), ShopType = ShopType.Jumia, ShopSite = ShopSite.Ke, Nickname = "ui-006", ShopAccount = "seller@x.example", AccessToken = "key1" };

        /// <summary>
        /// A success-shaped Jumia answer (a SuccessResponse whose body lists one shipment
        /// provider). Jumia() returns it for every call it does not answer on its own.
        /// </summary>
        private const string Accepted = "{\"SuccessResponse\":{\"Head\":{},\"Body\":{\"ShipmentProviders\":{\"ShipmentProvider\":[{\"Name\":\"DHL\"}]}}}}";

        /// <summary>
        /// The folder is looked up from the shop, so it differs per test along with _shop. It is
        /// deleted only if loading or saving created it.
        /// </summary>
        public void Dispose()
        {
            var folder = _shop.GetShopDBPath(true);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        /// <summary>
        /// Two requests get fixed answers: the OssUrlConfig.json path gets a null OssUrl, and the
        /// GetCategoryTree action gets an empty category list. Every other path or action gets the
        /// answer passed in.
        /// </summary>
        private static LocalServer Jumia(string answer)
        {
            return new LocalServer(18111, r => (200, r.Path.EndsWith("OssUrlConfig.json") ? "{\"OssUrl\":null}"
                : r.Query["Action"] == "GetCategoryTree" ? "{\"SuccessResponse\":{\"Body\":{\"Categories\":{\"Category\":[]}}}}" : answer));
        }

        /// <summary>
        /// Polls every 50 ms for up to 20 seconds. The final Assert re-checks the condition, so a
        /// timeout fails the test instead of letting it go on with half-loaded data.
        /// </summary>
        private static void WaitFor(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed < TimeSpan.FromSeconds(20))
                Thread.Sleep(50);
            Assert.True(done());
        }

        /// <summary>
        /// Signs in member 7 with no online shops, creates the ProductBLL for _shop and blocks
        /// until IsWait turns false. Callers open both servers before calling this.
        /// </summary>
        private ProductBLL LoadedBLL()
        {
            WebUtility.OptimalRoute();
            JSON.GTA.AppContext.SetAccount(new MemberInfo { Id = 7, Account = "seller", Password = "pw" }, null, new OnlineShop[0]);
            var bll = ProductBLL.CreateInstance(_shop);
            WaitFor(() => !bll.IsWait);
            return bll;
        }

        /// <summary>
        /// Two drafts, each with one variant at price 12.5, are edited by two models in one Exec
        /// call. The subject model's first processor with "New " turns "kettle" into "New kettle".
        /// The price model's first processor with 10 turns 12.5 into 22.5.
        /// </summary>
        [Fact]
        public void Batch_edit_runs_every_edit_on_each_selected_product_and_saves_it()
        {
            using (new LocalServer(18015, r => (200, "{\"IsSuccess\":true,\"Data\":{}}")))
            using (Jumia(Accepted))
            {
                var bll = LoadedBLL();
                foreach (var name in new[] { "kettle", "teapot" })
                {
                    // EnsureLocalLatest must return true for each product, or the later Datas
                    // would not hold both.
                    Assert.True(bll.EnsureLocalLatest(new JumiaProduct
                    {
                        Subject = name,
                        LocalStatus = ProductLocalStatus.Draft,
                        ProductVariant = new ReadOnlyCollection<JumiaProductVariant>(new[] { new JumiaProductVariant { SellerSku = name + "-1", Price = 12.5, Quantity = 3 } }),
                    }));
                }
                // The models are looked up by type name, so a renamed model class fails here
                // rather than at compile time.
                var subject = Model("SubjectModel");
                subject.SelectedProcessorIndex = 0;
                subject.GetSelectedProcessor().SetArgument("New ");
                var price = Model("PriceModel");
                price.SelectedProcessorIndex = 0;
                price.GetSelectedProcessor().SetArgument(10d);
                // The task's action does nothing; the task only collects the title Exec writes
                // into it.
                var task = new GTATask("批量修改", new Action(() => { }));

                Assert.True(new BatchEditHelper().Exec(bll.Datas.ToArray(), new[] { new ActionItem(subject), new ActionItem(price) }, _shop, task));

                // Products are re-read from the local store by ProLocalId and ordered by subject,
                // so the comparison checks saved values and does not depend on the order of Datas.
                var stored = bll.Datas.Select(s => bll.QureyLocalProductById(s.ProLocalId)).OrderBy(p => p.Subject).ToArray();
                Assert.Equal(new[] { "New kettle", "New teapot" }, stored.Select(p => p.Subject));
                Assert.All(stored, p => Assert.Equal(22.5, p.ProductVariant.Single().Price));
                // The title is the nickname, the task name, then 2 succeeded and 0 failed, with an
                // empty list after the colon.
                Assert.Equal("ui-006批量修改 成功2 失败0 \r\n失败产品：", task.Title);
            }
        }

        /// <summary>
        /// Passing true lets Activator use a non-public parameterless constructor, which these
        /// model types need to be created outside their assembly.
        /// </summary>
        private static IModel Model(string name)
        {
            return (IModel)Activator.CreateInstance(typeof(IModel).Assembly.GetType("JSON.GTA.Jumia.BatchEdit.Model." + name), true);
        }

        /// <summary>
        /// The list holds "a.jpg" twice. Removing position 3 (counted from 1) drops only the last
        /// entry and leaves ["a.jpg", "b.jpg"]. Removing by link would have dropped both copies of
        /// "a.jpg".
        /// </summary>
        [Fact]
        public void Removing_the_image_at_a_position_removes_that_one_when_its_link_repeats()
        {
            var kind = typeof(IModel).Assembly.GetType("JSON.GTA.Jumia.BatchEdit.ProductImageBatchEdit");
            var remove = (JSON.GTA.BatchEditBase.IProcessor)Activator.CreateInstance(typeof(IModel).Assembly.GetType("JSON.GTA.Jumia.BatchEdit.Processor.SimpleImagesProcessor"), _shop, Enum.Parse(kind, "RemoveAppointImages"));

            Assert.Equal(new[] { "a.jpg", "b.jpg" }, (string[])remove.Process(new[] { "a.jpg", "b.jpg", "a.jpg" }, 3));
        }

        /// <summary>
        /// The source product carries online id "900" and one SKU K-1. After the import, the target
        /// shop's store holds exactly one draft with subject "Kettle" and seller SKU K-1.
        /// </summary>
        [Fact]
        public void Products_moved_from_another_shop_become_drafts_of_the_target_shop()
        {
            using (new LocalServer(18015, r => (200, "{\"IsSuccess\":true,\"Data\":{}}")))
            using (Jumia(Accepted))
            {
                var bll = LoadedBLL();
                var moved = new PMSProduct("src-1", "Kettle")
                {
                    OnlineProductId = "900",
                    Images = new[] { "http://img.example/a.jpg" },
                    PriceSkuList = new[] { new PMSSkuPriceProperty { StoreCode = "K-1", Price = 9.5, Stock = 4 } },
                };

                // Product moving finds the plug-in's import by its file and type name.
                var import = JSON.GTA.PMS.ProductImportToShop.CreateProductImport(_shop);
                Assert.IsType<ProductImport>(import);
                // The source shop is a Shopee shop. The returned pairs map the source's online id
                // to the new draft's ProductIdentity.
                var pairs = import.ImportProduct(new[] { moved }, new OnlineShop { ShopType = ShopType.Shopee }, true);

                // Single() also proves that the import added no second product to the shop's
                // store.
                var draft = DALFactory.EnsureInstance.CreateProductDAL(_shop).GetAllProducts().Single();
                Assert.Equal(draft.ProductIdentity, pairs["900"]);
                Assert.Equal(("Kettle", ProductLocalStatus.Draft, "K-1"), (draft.Subject, draft.LocalStatus, draft.ProductVariant.Single().SellerSku));
            }
        }
    }
}
