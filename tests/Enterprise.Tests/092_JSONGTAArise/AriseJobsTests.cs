/*
 * Runs the Arise plug-in's product jobs through its own BLL, DAL and batch-edit types. These
 * include download by condition, the prohibited-word check, batch edits, HS-code lookups and
 * marketing images. LocalServer instances answer the HTTP calls with fixed JSON and record each
 * request, so tests can assert both on what was sent and on what the shop's SQLite store kept.
 * Each test instance owns its own shop, and Dispose empties SQLite's connection pools before
 * deleting that shop's database folder. Batch-edit models, processors and views are looked up by
 * full type name and created or invoked through reflection.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.Controls;
using JSON.GTA.Arise.BatchEdit;
using JSON.GTA.Arise.BatchEdit.Model;
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.DAL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Arise.ViewModel;
using JSON.GTA.BatchEditBase;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using Xunit;

namespace Enterprise.Tests.AriseJobs
{
    /// <summary>
    /// The Arise product page's jobs as the plug-in runs them through its BLL: the marketplace gateway is
    /// Miravia:Host (port 18112), the vendor's prohibited-word service apiUri (port 18015).
    /// </summary>
    public class AriseJobsTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so each test gets its own Arise shop
        /// with an id from ShopIds.Next().
        /// </summary>
        private readonly OnlineShop _shop = new OnlineShop(ShopIds.Next(), ShopType.Arise, "31") { AccessToken = "tok-92", Nickname = "arise-92", Setting = new AriseShopSetting() };

        public void Dispose()
        {
            // Pooled SQLite connections can keep the shop's database files open, so the pools are
            // emptied before the folder is deleted.
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            // DirectoryNotFoundException derives from IOException, so a test that never created
            // the folder does not fail in cleanup, and neither does a folder still in use.
            try { Directory.Delete(_shop.GetShopDBPath(true), true); } catch (IOException) { }
        }

        /// <summary>The gateway's answer by API method name.</summary>
        private static LocalServer Gateway(Func<string, string> answer)
        {
            // The method name is read from the query string first and the form body second, so GET
            // and POST calls both match; every reply carries status 200, so a failure can show
            // only in the JSON's own code field.
            return new LocalServer(18112, r => (200, answer(r.Query["method"] ?? r.Form["method"])));
        }

        private ProductBLL LoadedBLL()
        {
            WebUtility.OptimalRoute();
            // Signs in member 92 with an empty shop list before the BLL is created.
            JSON.GTA.AppContext.SetAccount(new JSON.GTA.API.Contract.MemberInfo { Id = 92, Account = "seller", Password = "pw" }, null, new OnlineShop[0]);
            var bll = ProductBLL.CreateInstance(_shop);
            // The BLL may still report IsWaiting after CreateInstance; the loop polls it every 50
            // ms for at most 20 seconds. The BLL is then returned either way, so a load that never
            // finishes shows up in the test's own assertions.
            var watch = Stopwatch.StartNew();
            while (bll.IsWaiting && watch.Elapsed < TimeSpan.FromSeconds(20))
                Thread.Sleep(50);
            return bll;
        }

        [Fact]
        public void Download_by_condition_asks_for_the_chosen_status_and_keeps_its_products()
        {
            // The detail answer for product 88: its only title is in the es_ES locale, and the
            // stored Subject is expected to take it.
            var product = "{\"code\":\"0\",\"product\":{\"product_id\":88,\"subject_list\":[{\"locale\":\"es_ES\",\"value\":\"Taza\"}]}}";
            // The vendor service answers an empty list on every path; the gateway gives
            // arise.products.list a one-item page holding product 88 and every other method the
            // detail JSON.
            using (new LocalServer(18015, r => (200, "[]")))
            using (var gateway = Gateway(method => method == "arise.products.list"
                ? "{\"code\":\"0\",\"total_count\":1,\"product_list\":[{\"product_id\":88}]}" : product))
            {
                var bll = LoadedBLL();

                // Downloads by the onSelling status; the task's action is empty, so only the BLL's
                // own work runs.
                bll.NewDownloadAll(true, new[] { ProductOnlineStatus.onSelling }, new GTATask("同步", new Action(() => { })));

                var list = gateway.Requests.First(r => (r.Query["method"] ?? r.Form["method"]) == "arise.products.list");
                // The status travels inside the JSON request_param, read here from the form first,
                // the reverse of the method lookup's order.
                Assert.Contains("\"product_status\":\"onSelling\"", list.Form["request_param"] ?? list.Query["request_param"]);
                // Product 88 is found by its online id; a ProLocalId above 0 shows the download
                // stored a local row for it.
                var stored = new ProductDAL(_shop).GetProductByOnlineIDForDAL(88, null);
                Assert.True(stored.ProLocalId > 0);
                Assert.Equal("Taza", stored.Subject);
            }
        }

        [Fact]
        public void Publish_check_holds_back_a_product_with_a_prohibited_word_and_passes_the_others()
        {
            // One prohibited word, lower-case gucci, with Types [0].
            var words = "[{\"Word\":\"gucci\",\"Types\":[0]}]";
            // Only a path ending in GetProhibitedWords gets the word list; any other request, such
            // as the white-word one below, gets an empty list, so no word is exempted.
            using (new LocalServer(18015, r => (200, r.Path.EndsWith("GetProhibitedWords") ? words : "[]")))
            {
                var bll = LoadedBLL();
                var blocked = new AriseProduct { Subject = "Gucci style bag" };
                var clean = new AriseProduct { Subject = "Plain canvas bag" };

                // Loads the white-word list before the check runs.
                bll.GetWhiteWords();
                // Both products go through one call, with Remind as the action for a match.
                bll.CheckProhibitedProcess(false, new TortActionSetting { SelectTortActionType = TortActionType.Remind }, blocked, clean);

                // The subject has Gucci capitalised, so the match is expected to ignore case, and
                // the message names the word as the service spelled it.
                Assert.Contains("gucci", blocked.ErrorMessage);
                // A product with no match is left with a null or empty error message.
                Assert.True(string.IsNullOrEmpty(clean.ErrorMessage));
            }
        }

        [Fact]
        public void Batch_edit_applies_the_title_model_to_each_selected_product_and_saves_it()
        {
            using (new LocalServer(18015, r => (200, "[]")))
            {
                var bll = LoadedBLL();
                // products that pass the save's checks: a leaf category of the shop, a description, an HS code and a picture
                bll.ProductCategoryBLL.SaveCategoryList(new[] { new AriseProductCategory { CategoryId = 501, CategoryName = "Cocina", Leaf = true } });
                foreach (var name in new[] { "kettle", "teapot" })
                {
                    // Each product is a Draft in category 501, with an HS code and one picture, so
                    // it passes the save's checks.
                    var product = new AriseProduct { Subject = name, CategoryId = 501, LocalState = ProductLocalStatus.Draft, HsCode = new ProductHsCodeInfo { HsCode = "7323930000" }, Images = AriseProductImage.Create(new[] { "http://img.example/" + name + ".jpg" }) };
                    // The description uses the product's own LocaleType so it lines up with the
                    // product's locale.
                    product.Details = new[] { new AriseProductDetailInfo { Locale = product.LocaleType, WebDetail = "<p>" + name + "</p>" } };
                    // EnsureLocalLatest with true stores the product; the two products saved here
                    // are what bll.Datas hands to the batch edit below.
                    Assert.True(bll.EnsureLocalLatest(product, true, false));
                }
                // nonPublic true lets Activator use a parameterless constructor even if it is not
                // public.
                var subject = (IModel)Activator.CreateInstance(typeof(IModel).Assembly.GetType("JSON.GTA.Arise.BatchEdit.Model.SubjectModel"), true);
                subject.SelectedProcessorIndex = 0;
                // Processor 0 with the argument New puts it in front of the title, as the expected
                // New kettle shows.
                subject.GetSelectedProcessor().SetArgument("New ");
                // Exec is private, so it is fetched with NonPublic and Instance binding flags and
                // invoked on a new helper.
                var exec = typeof(BatchEditHelper).GetMethod("Exec", BindingFlags.NonPublic | BindingFlags.Instance);

                // Arguments: the selected products, the action list, the shop, a false flag and a
                // task with an empty action.
                exec.Invoke(new BatchEditHelper(), new object[] { bll.Datas.ToArray(), new[] { new ActionItem(subject) }, _shop, false, new GTATask("批量修改", new Action(() => { })) });

                // Each title is read back from the store, not from the edited objects, and sorted
                // because the order of Datas is not part of the check.
                var stored = bll.Datas.Select(s => bll.QureyLocalProductById(s.ProLocalId).Subject).OrderBy(s => s);
                Assert.Equal(new[] { "New kettle", "New teapot" }, stored);
            }
        }

        [Fact]
        public void Hs_code_query_lists_the_codes_the_marketplace_suggests()
        {
            // Every method is answered with one HS-code list holding a single leaf code.
            using (var gateway = Gateway(method => "{\"code\":\"0\",\"hs_code_response_list\":[{\"leaf_hs_code_list\":[{\"hs_code\":\"4202220000\",\"hs_code_desc\":\"Handbags\"}]}]}"))
            {
                // ProductCategoryBLL is made straight from the shop, without LoadedBLL; only the
                // gateway is listening.
                var codes = ProductCategoryBLL.CreateInstance(_shop).GetHsCodeInfos("bag");

                // Single also asserts that the lookup made exactly one gateway call.
                var call = gateway.Requests.Single();
                Assert.Equal("global.hscode.keywords.query", call.Query["method"] ?? call.Form["method"]);
                // hs_code becomes HsCode and hs_code_desc becomes Text.
                Assert.Equal(("4202220000", "Handbags"), (codes.Single().HsCode, codes.Single().Text));
            }
        }

        [Fact]
        public void Hs_code_query_gives_up_after_its_retries_when_the_gateway_refuses()
        {
            // Every call is refused with the IllegalAccessToken error code.
            using (var gateway = Gateway(method => "{\"code\":\"IllegalAccessToken\",\"message\":\"The specified access token is invalid\"}"))
            {
                // Assert.Throws matches the exact type, so the BLL must throw a plain Exception,
                // not a subclass.
                var ex = Assert.Throws<Exception>(() => ProductCategoryBLL.CreateInstance(_shop).GetHsCodeInfos("bag"));

                Assert.Equal("产品海关描述获取失败，请稍后重试！", ex.Message);
                // The gateway's own message survives in the inner exception.
                Assert.Contains("The specified access token is invalid", ex.InnerException.Message);
                // Four requests reach the gateway before the BLL gives up.
                Assert.Equal(4, gateway.Requests.Count);
            }
        }

        [Fact]
        public void Html_batch_edit_keeps_the_end_tag_of_an_empty_paragraph()
        {
            // HtmlHelper is looked up by name, and its static Format overload is picked by its
            // single string parameter.
            var format = typeof(IModel).Assembly.GetType("JSON.GTA.Arise.BatchEdit.HtmlHelper").GetMethod("Format", new[] { typeof(string) });

            // The bare br tag comes back self-closed as br/, while the empty paragraph keeps its
            // end tag.
            Assert.Equal("<p>kettle</p><p></p><br/>", format.Invoke(null, new object[] { "<p>kettle</p><p></p><br>" }));
        }

        [Fact]
        public void Hs_code_batch_edit_is_refused_while_no_code_is_chosen()
        {
            // Created with nonPublic true, so a constructor that is not public is also found.
            var model = (IModel)Activator.CreateInstance(typeof(IModel).Assembly.GetType("JSON.GTA.Arise.BatchEdit.Model.HsCodeModel"), true);
            model.SelectedProcessorIndex = 0;
            var processor = model.GetSelectedProcessor();
            var argument = processor.GetArgument();
            // The value is passed as a long, since PropertyInfo.SetValue does not convert a boxed
            // int to another numeric type.
            argument.GetType().GetProperty("CategoryId").SetValue(argument, 501L);

            // A category alone still leaves the processor in error.
            Assert.True(processor.HasError);
            argument.GetType().GetProperty("HsCode").SetValue(argument, new ProductHsCodeInfo { HsCode = "7323930000" });
            // Choosing an HS code clears the error.
            Assert.False(processor.HasError);
        }

        [Fact]
        public void Marketing_image_batch_edit_with_only_the_square_ticked_stores_the_square_image()
        {
            using (new LocalServer(18015, r => (200, "[]")))
            {
                // The returned BLL is not used; the call is made for the sign-in and loading it
                // performs before the DAL is touched.
                LoadedBLL();
                var product = new AriseProduct { Subject = "kettle", Images = AriseProductImage.Create(new[] { "http://img.example/kettle.jpg" }) };
                // SaveProduct fills in ProLocalId, which the editor is given through a simply
                // record.
                Assert.True(new ProductDAL(_shop).SaveProduct(product));
                var type = typeof(IModel).Assembly.GetType("JSON.GTA.Arise.Views.EditMarktering");
                var edit = Activator.CreateInstance(type, new object[] { new[] { new AriseProductSimply { ProLocalId = product.ProLocalId } }, _shop });
                // Rectangle false unticks the long image, leaving only the square one ticked.
                type.GetProperty("Rectangle").SetValue(edit, false);
                // Index 0 is the square image and index 1 the long one, as the assertions below
                // pair them.
                var images = (ReadOnlyCollection<AriseMarketImageInfo>)type.GetProperty("MarketImages").GetValue(edit);
                images[0].Url = "http://img.example/square.jpg";
                images[1].Url = "http://img.example/long.jpg";

                // UpdateMarktering writes the ticked images to the store.
                type.GetMethod("UpdateMarktering").Invoke(edit, null);

                // The product is read again from the DAL so the assertions see what was stored,
                // not the editor's copy.
                var stored = new ProductDAL(_shop).GetOneProduct(product.ProLocalId, null).MarketImageList;
                Assert.Equal("http://img.example/square.jpg", stored.Single(m => m.ImageType == MarketImageType.square).Url);
                // The long image's URL was filled in but stays null in the store because it was
                // not ticked.
                Assert.Null(stored.Single(m => m.ImageType == MarketImageType.rectangular).Url);
            }
        }

        private IProcessor ImagesProcessor(string edit)
        {
            // The edit's name is parsed into the ProductImageBatchEdit enum; with the shop it
            // chooses what SimpleImagesProcessor does.
            var kind = typeof(IModel).Assembly.GetType("JSON.GTA.Arise.BatchEdit.ProductImageBatchEdit");
            return (IProcessor)Activator.CreateInstance(typeof(IModel).Assembly.GetType("JSON.GTA.Arise.BatchEdit.Processor.SimpleImagesProcessor"), _shop, Enum.Parse(kind, edit));
        }

        [Fact]
        public void Removing_the_image_at_a_position_removes_that_one_when_its_link_repeats()
        {
            var product = new AriseProduct { Images = AriseProductImage.Create(new[] { "a.jpg", "b.jpg", "a.jpg" }) };

            // Positions count from 1: 3 names the third picture, the second a.jpg. Removing by
            // link would have dropped both copies and left only b.jpg.
            var edited = (AriseProduct)ImagesProcessor("RemoveAppointImages").Process(product, 3);

            Assert.Equal(new[] { "a.jpg", "b.jpg" }, edited.Images.Select(i => i.ImageUri));
        }

        [Fact]
        public void Watermarking_image_position_zero_leaves_the_images_as_they_are()
        {
            var product = new AriseProduct { Images = AriseProductImage.Create(new[] { "a.jpg" }) };

            // Position 0 names no picture when counting from 1, so the list comes back unchanged.
            var edited = (AriseProduct)ImagesProcessor("Watermarking").Process(product, 0);

            Assert.Equal(new[] { "a.jpg" }, edited.Images.Select(i => i.ImageUri));
        }

        [Fact]
        public void Product_editor_holds_each_product_it_is_given_at_once()
        {
            // Each of 20 products is assigned in turn and read back at once; Assert.Same requires
            // the very instance given, not a copy.
            var viewModel = new ProductViewModel(false, _shop);

            foreach (var product in Enumerable.Range(0, 20).Select(i => new AriseProduct { Subject = "kettle " + i }))
            {
                viewModel.Product = product;
                Assert.Same(product, viewModel.Product);
            }
        }

        [Fact]
        public void Loading_the_hs_code_setting_keeps_the_stored_codes()
        {
            // The stored JSON holds the manner 常用 and a list of common HS codes keyed by category
            // 501.
            var stored = "{\"SelectHsCodeManner\":\"常用\",\"CommonHsCode\":{\"501\":[{\"HsCode\":\"7323930000\"}]}}";
            // The setting is written first so the load below has stored text to read.
            SettingBLL.CreateInstance().SaveSetting(SettingKeys.HsCodeSetting, stored);

            // ToJsonData turns the stored text back into an HsCodeSetting, reading the key 501 as
            // the dictionary's category key.
            var setting = JSON.GTA.LinqExtension.ToJsonData<HsCodeSetting>(SettingBLL.CreateInstance().GetSetting(SettingKeys.HsCodeSetting));

            Assert.Equal("7323930000", setting.CommonHsCode[501].Single().HsCode);
            // Reading the setting again after loading shows that the stored codes are still in
            // place.
            Assert.Contains("7323930000", SettingBLL.CreateInstance().GetSetting(SettingKeys.HsCodeSetting));
        }
    }
}
