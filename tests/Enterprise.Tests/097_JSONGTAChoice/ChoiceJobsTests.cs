/*
 * Runs the Choice plug-in's jobs through its BLL, DAL and batch-edit types: adding a shop, syncing
 * and capturing products, batch edits, purchase orders and the category picker. LocalServer on
 * port 18015 and ChoiceBllTests.Gateway answer the HTTP calls with fixed JSON and record each
 * request. Most tests that use the product store build products with Saved, which stores a
 * complete one-SKU product and returns it with its ProLocalId. Batch edits go either through
 * ActionItem.Process on an object or through the private EditAndSaveData, which edits and saves
 * one stored product.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using GTA.Collect.Model;
using GTA.Collect.Model.CollectBox;
using JSON.GTA;
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Choice;
using JSON.GTA.Choice.BatchEdit;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.DAL.Impl;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Choice.ViewModel;
using JSON.GTA.Entity;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using Newtonsoft.Json.Linq;
using Enterprise.Tests.ChoiceBll;
using Xunit;
using AppContext = JSON.GTA.AppContext;
using MemberInfo = JSON.GTA.API.Contract.MemberInfo;

namespace Enterprise.Tests.ChoiceJobs
{
    /// <summary>
    /// The Choice plug-in's jobs (097) as its pages run them: the Choice gateway is Miravia:Host (port 18112),
    /// the account server apiUri (port 18015).
    /// </summary>
    public class ChoiceJobsTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test has its own Choice shop with an id
        /// from ShopIds.Next().
        /// </summary>
        private readonly OnlineShop _shop = new OnlineShop(ShopIds.Next(), ShopType.Choice, "cn-9701") { AccessToken = "tok-97", Nickname = "choice-97", Setting = new ChoiceShopSetting() };

        public void Dispose()
        {
            // Pools are emptied first so no pooled connection holds the shop's database files
            // during the delete.
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            // DirectoryNotFoundException is an IOException, so a test that never created the
            // folder also passes cleanup.
            try { Directory.Delete(_shop.GetShopDBPath(true), true); } catch (IOException) { }
        }

        private ProductBLL LoadedBLL()
        {
            WebUtility.OptimalRoute();
            // Signs in member 97 with an empty shop list before the BLL is created.
            AppContext.SetAccount(new MemberInfo { Id = 97, Account = "seller", Password = "pw" }, null, new OnlineShop[0]);
            var bll = ProductBLL.CreateInstance(_shop);
            // IsWaiting is polled every 50 ms for at most 20 seconds; the BLL is returned either
            // way, leaving a load that never finishes to the test's own assertions.
            var watch = Stopwatch.StartNew();
            while (bll.IsWaiting && watch.Elapsed < TimeSpan.FromSeconds(20))
                Thread.Sleep(50);
            return bll;
        }

        private ChoiceProductInfo Saved(ProductBLL bll, string subject, long? productId = null)
        {
            // One SKU whose code repeats the subject, priced 12.5 with a 0.5 weight and a 10 x 10
            // x 20 package, so the saved product carries price and package data.
            var sku = new ChoiceProductSkuPrice(new List<AliProductSkuProperty>()) { SkuCode = subject, SupplyPrice = 12.5, PackagWeight = 0.5, PackageLength = 10, PackageWidth = 10, PackageHeight = 20 };
            // The title goes both into Subject and into a Locale.Default entry of SubjectList. The
            // product is in en_MY, with one picture and one HTML description in that locale.
            // ProductId stays null unless a test passes the online id the product should match.
            var product = new ChoiceProductInfo
            {
                Subject = subject,
                SubjectList = ChoiceProductInfo.SetSubject(null, subject, Locale.Default),
                ProductId = productId,
                CategoryId = 200001,
                LocaleType = Locale.en_MY,
                Images = AliProductImage.Create(new[] { "http://img.test/" + subject + ".jpg" }),
                SkuPriceList = new System.Collections.ObjectModel.ReadOnlyCollection<ChoiceProductSkuPrice>(new[] { sku }),
                DetailSourceList = new System.Collections.ObjectModel.ReadOnlyCollection<DeTailLocale>(new[]
                {
                    new DeTailLocale { LocaleType = Locale.en_MY, WebDetail = new List<ProductDetailNew> { new ProductDetailNewForHtml { Contents = "<p>" + subject + "</p>" } } }
                })
            };
            // EnsureLocalLatest with true stores the product and fills its ProLocalId, which
            // callers use to read it back or edit it.
            Assert.True(bll.EnsureLocalLatest(product, true, false));
            return product;
        }

        /// <summary>
        /// The add-shop job's calls as ChoiceShopContrller.Add makes them (the controller itself names WPF types in
        /// its interface and does not load here): the member service's account for the code, then the seller's
        /// Choice channel shops.
        /// </summary>
        [Fact]
        public void Adding_a_shop_gives_the_authorised_sellers_Choice_shop()
        {
            // The same route and sign-in as LoadedBLL, without creating a product BLL.
            WebUtility.OptimalRoute();
            AppContext.SetAccount(new MemberInfo { Id = 97, Account = "seller", Password = "pw" }, null, new OnlineShop[0]);
            // The member service's answer for the code: an authorised account cn-9702 with its
            // access and refresh tokens.
            var authorised = "{\"Status\":true,\"Data\":{\"Authrized\":true,\"AuthrizeAccount\":\"cn-9702\",\"AccessToken\":\"at-97\",\"RefreshToken\":\"rt-97\"}}";
            // Two seller relations on AE_GLOBAL: a ONE_STOP_SERVICE one for seller 41, with a shop
            // name and currency, and a POP one for seller 42.
            var relations = "{\"code\":\"0\",\"success\":true,\"seller_relation_list\":[{\"business_type\":\"ONE_STOP_SERVICE\",\"channel\":\"AE_GLOBAL\",\"channel_seller_id\":41,"
                + "\"channel_shop_name\":\"Choice store\",\"channel_currency\":\"USD\"},{\"business_type\":\"POP\",\"channel\":\"AE_GLOBAL\",\"channel_seller_id\":42}]}";
            // Only the QueryAliAuthrizeStatus path gets the authorised answer, and the gateway
            // answers every method with the relations.
            using (var account = new LocalServer(18015, r => (200, r.Path.EndsWith("/QueryAliAuthrizeStatus") ? authorised : "[]")))
            using (ChoiceBllTests.Gateway((method, r) => relations))
            {
                // The code is exchanged for the seller's token and identity.
                var seller = JSON.GTA.Choice.API.SdkAriseLogin.QueryAuthrizeStatus("code-97");
                // Single asserts that one shop comes from two relations: only the ONE_STOP_SERVICE
                // seller gives a shop, as its id 41 in the identity shows.
                var shop = JSON.GTA.Choice.API.SdkAriseLogin.GetShops(seller.AccessToken, seller.Identity).Single();

                // The code travels as the Code field of the request's JSON body.
                Assert.Equal("code-97", (string)JObject.Parse(account.Requests.Single(r => r.Path.EndsWith("/QueryAliAuthrizeStatus")).Body)["Code"]);
                Assert.Equal(ShopType.Choice, shop.ShopType);
                // The identity joins the authorised account and the channel seller id: cn-9702, a
                // hyphen, then 41.
                Assert.Equal("cn-9702-41", shop.ShopIdentity);
                Assert.Equal("Choice store", shop.Nickname);
                // The AE_GLOBAL channel is expected to give ShopSite.Global.
                Assert.Equal(ShopSite.Global, shop.ShopSite);
            }
        }

        [Fact]
        public void The_editors_sync_reads_the_published_product_again_and_keeps_it_over_the_local_copy()
        {
            // The platform's copy of product 701: an en_US title, one picture, a 0.5 gross weight
            // and one SKU priced 12.5.
            var detail = "{\"code\":\"0\",\"one_stop_service_product_dto\":{\"product_info_dto\":{\"product_id\":701,\"category_id\":200001,"
                + "\"subject_list\":[{\"locale\":\"en_US\",\"value\":\"Lamp from the platform\"}]},\"product_ext_dto\":{},\"multimedia\":{\"main_image_list\":[\"http://img.test/701.jpg\"]},"
                + "\"package_dto\":{\"gross_weight\":\"0.5\"},\"product_sku_list\":[{\"sku_code\":\"L-701\",\"supply_price\":\"12.5\",\"sku_id\":9701}]}}";
            // The account server answers an empty list on every path, and the gateway answers
            // every method with the detail above.
            using (new LocalServer(18015, r => (200, "[]")))
            using (var gateway = ChoiceBllTests.Gateway((method, r) => detail))
            {
                var bll = LoadedBLL();
                // The local copy of 701 carries a title edited here that differs from the
                // platform's.
                var local = Saved(bll, "Lamp edited here", 701);

                // DownloadProduct asks the gateway for 701 and stores what comes back.
                var synced = bll.DownloadProduct(701);

                // The last gateway request carries product_id 701.
                Assert.Equal("701", ChoiceBllTests.Param(gateway.Requests.Last(), "product_id"));
                // The download matches the local copy by its online id and reuses its ProLocalId
                // instead of adding a row.
                Assert.Equal(local.ProLocalId, synced.ProLocalId);
                // The stored titles now hold the platform's title, so the download wins over the
                // local edit.
                Assert.Contains(bll.QureyLocalProductById(local.ProLocalId).SubjectList, s => s.Subject == "Lamp from the platform");
            }
        }

        [Fact]
        public void Batch_edit_clears_the_video_of_each_selected_product_and_saves_it()
        {
            using (new LocalServer(18015, r => (200, "[]")))
            {
                var bll = LoadedBLL();
                foreach (var name in new[] { "kettle", "teapot" })
                {
                    // Each product is saved, given one video and saved again, so the store holds a
                    // video for both.
                    var product = Saved(bll, name);
                    product.VideoInfos = new[] { new ChoiceProductVideoInfo { VideoUrl = "http://video.test/" + name + ".mp4" } };
                    Assert.True(bll.EnsureLocalLatest(product, true, false));
                }
                // Media takes the shop as its constructor argument.
                var media = (JSON.GTA.Choice.BatchEdit.Model.IModel)Activator.CreateInstance(typeof(BatchEditHelper).Assembly.GetType("JSON.GTA.Choice.BatchEdit.Model.Media"), _shop);
                // The assertions below show that processor 2 of Media clears the video's address.
                media.SelectedProcessorIndex = 2;
                // each selected product as the batch task edits and saves it (the task's summary opens a WPF message box)
                var edit = typeof(BatchEditHelper).GetMethod("EditAndSaveData", BindingFlags.NonPublic | BindingFlags.Instance);
                // One ActionItem wraps the model together with its selected processor.
                var actions = new[] { new ActionItem(media) };

                // EditAndSaveData takes the BLL, one local id, the actions and a false flag; it is
                // expected to return true for each product.
                foreach (var selected in bll.Datas.ToArray())
                    Assert.True((bool)edit.Invoke(new BatchEditHelper(), new object[] { bll, selected.ProLocalId, actions, false }));

                // Videos are read back from the store for both products.
                var videos = bll.Datas.Select(s => bll.QureyLocalProductById(s.ProLocalId).VideoInfos).ToArray();
                Assert.Equal(2, videos.Length);
                // Each product keeps its one video entry, with only VideoUrl cleared.
                Assert.All(videos, v => Assert.Null(v.Single().VideoUrl));
            }
        }

        [Fact]
        public void A_download_saved_without_cover_clears_the_mapping_of_the_product_it_matches_by_id()
        {
            using (new LocalServer(18015, r => (200, "[]")))
            {
                var bll = LoadedBLL();
                // A stored product with online id 701.
                var stored = Saved(bll, "lamp", 701);
                // A capture mapping is attached to its local id.
                JSON.GTA.BLL.CaptureMappingFileBLL.SaveMappingFile(_shop, stored.ProLocalId, new MappingModel());

                // A downloaded copy with the same online id, but with no local id, images or
                // description.
                var downloaded = new ChoiceProductInfo { Subject = "lamp", CategoryId = 200001, ProductId = 701, SkuPriceList = stored.SkuPriceList };
                // With false as the second argument the copy is saved without cover, and it still
                // matches the stored row by product id.
                Assert.True(bll.EnsureLocalLatest(downloaded, false, false));

                // The stored row's local id is reused.
                Assert.Equal(stored.ProLocalId, downloaded.ProLocalId);
                // The mapping saved for that id is gone after the save.
                Assert.Null(JSON.GTA.BLL.CaptureMappingFileBLL.GetMappingModel(_shop, stored.ProLocalId));
            }
        }

        [Fact]
        public void Clearing_the_video_cover_address_keeps_the_video()
        {
            // The processor is built with true, which the assertions below show clears only the
            // cover address.
            var clear = (JSON.GTA.BatchEditBase.IProcessor)Activator.CreateInstance(typeof(BatchEditHelper).Assembly.GetType("JSON.GTA.Choice.BatchEdit.Processor.ClearMediaProcessor"), new object[] { true });
            var product = new ChoiceProductInfo { VideoInfos = new[] { new ChoiceProductVideoInfo { MediaId = 7, VideoUrl = "http://video.test/mug.mp4", PosterUrl = "http://img.test/mug.jpg" } } };

            // The argument is empty, and the processor edits the product in place.
            clear.Process(product, "");

            // The video's address and media id stay; only PosterUrl is cleared.
            Assert.Equal("http://video.test/mug.mp4", product.VideoInfos.Single().VideoUrl);
            Assert.Equal(7, product.VideoInfos.Single().MediaId);
            Assert.Null(product.VideoInfos.Single().PosterUrl);
        }

        [Fact]
        public void Removing_the_image_at_a_position_removes_that_one_when_its_link_repeats()
        {
            var kind = typeof(BatchEditHelper).Assembly.GetType("JSON.GTA.Choice.BatchEdit.ProductImageBatchEdit");
            // The edit kind is parsed by name from the ProductImageBatchEdit enum, and the
            // processor is built with the shop.
            var remove = (JSON.GTA.BatchEditBase.IProcessor)Activator.CreateInstance(typeof(BatchEditHelper).Assembly.GetType("JSON.GTA.Choice.BatchEdit.Processor.SimpleImagesProcessor"), _shop, Enum.Parse(kind, "RemoveAppointImages"));
            var product = new ChoiceProductInfo { Images = AliProductImage.Create(new[] { "a.jpg", "b.jpg", "a.jpg" }) };

            // Positions count from 1: 3 names the third picture, the second a.jpg. Removing by
            // link would have dropped both copies.
            remove.Process(product, 3);

            Assert.Equal(new[] { "a.jpg", "b.jpg" }, product.Images.Select(i => i.ImageUri));
        }

        [Fact]
        public void The_receipt_voice_calls_reach_the_speech_voices_own_vtable_slots()
        {
            // After IUnknown and IDispatch (slots 0-6), SAPI's voice interface holds Voice at 8, Rate at 14,
            // Speak at 28 and GetVoices at 33.
            Func<string, int> slot = name => System.Runtime.InteropServices.Marshal.GetComSlotForMethodInfo(typeof(BatchEditHelper).Assembly.GetType("SpeechLib.ISpeechVoice").GetMethod(name));
            // GetComSlotForMethodInfo gives the slot that follows from each member's place in the
            // managed interface. A member declared out of place would move these numbers, and a
            // call would then reach a different native method.
            Assert.Equal(new[] { 8, 14, 28, 33 }, new[] { slot("get_Voice"), slot("get_Rate"), slot("Speak"), slot("GetVoices") });
        }

        [Fact]
        public void Capture_import_keeps_a_captured_product_with_its_category_promotion_price_and_package()
        {
            using (new LocalServer(18015, r => (200, "[]")))
            {
                var bll = LoadedBLL();
                // A captured Ali product in category 200001 with one picture and one SKU: price
                // 9.9, activity price 7.5, store code MUG-1 and property 14 with value 29.
                var captured = new CaptureProduct
                {
                    CaptureUrlType = PlatFormType.Ali,
                    Subject = "Captured mug",
                    CategoryId = 200001,
                    ProductImg = new[] { "http://img.test/mug.jpg" },
                    PriceSkuList = new[]
                    {
                        new SkuPriceProperty { Price = 9.9, ActivityPrice = 7.5, StoreCode = "MUG-1", SkuPropertyList = new[] { new ProductProperty { PropertyId = 14, PropertyValueId = 29 } } }
                    }
                };
                // The category list given to the conversion holds 200001 with a zh name.
                var categories = new List<AliProductCategory> { new AliProductCategory { ID = 200001, Names = new Dictionary<string, string> { { "zh", "杯子" } } } };

                // PromotionPrice picks the activity price; of the numeric arguments, 10 is the one
                // that ends up as PackageLength.
                Assert.True(bll.CaptureSmtConverte(captured, SmtPriceSetEnum.PromotionPrice, 10, 8, 6, 0.4, categories));

                // The conversion fills captured.ProductLocalId, which is used to read the stored
                // product back.
                var stored = bll.QureyLocalProductById(captured.ProductLocalId);
                Assert.Equal("Captured mug", stored.Subject);
                Assert.Equal(200001, stored.CategoryId);
                // A captured product is stored in the Collection local state.
                Assert.Equal(ChoiceLocalState.Collection, stored.LocalState);
                // SupplyPrice takes the activity price 7.5, not the 9.9 price.
                Assert.Equal(7.5, stored.SkuPriceList.Single().SupplyPrice);
                // The captured PropertyValueId 29 becomes the SKU property's AttrValueId.
                Assert.Equal(29, stored.SkuPriceList.Single().SkuPropertyList.Single().AttrValueId);
                Assert.Equal(10, stored.PackageLength);
            }
        }

        [Fact]
        public void Purchase_orders_are_confirmed_and_their_box_marks_read_from_the_platform()
        {
            WebUtility.OptimalRoute();
            AppContext.SetAccount(new MemberInfo { Id = 97, Account = "seller", Password = "pw" }, null, new OnlineShop[0]);
            // The purchase-order number includes the shop id, so each test instance uses a
            // different one.
            var number = "PO-" + _shop.ShopId;
            // The account server answers an empty list on every path. The gateway answers
            // createShippingMarkPdf with a PDF address and every other method, the confirmation
            // included, with a bare success.
            using (new LocalServer(18015, r => (200, "[]")))
            using (var gateway = ChoiceBllTests.Gateway((method, r) => method == "aliexpress.ascp.po.query.createShippingMarkPdf"
                ? "{\"code\":\"0\",\"result\":{\"success\":true,\"data\":\"https://marks.test/box.pdf\"}}"
                : "{\"code\":\"0\",\"result\":{\"success\":true}}"))
            {
                // OrderBLL is created without a shop; the order carries its shop in CurrentShop.
                var bll = OrderBLL.CreateInstance();
                // a purchase order the seller still has to confirm, as the download keeps it
                var waiting = new ChoiceOrder { PurchaseOrderNo = number, CurrentShop = _shop, OnlineState = OrderOnlineState.WaitConfirm };
                // One product line: 2 of Cup with barcode B-1.
                waiting.OrderProducts = new[] { new ChoiceOrderProduct(_shop, waiting) { ProductName = "Cup", Barcode = "B-1", Quantity = 2 } };
                // The returned order, not waiting, is the one confirmed, queried and deleted
                // below.
                var order = bll.SaveOrUpdateOrder(waiting);
                try
                {
                    // Confirmation comes first, and the box marks are then queried for the same
                    // order.
                    bll.Confirm(new[] { order });
                    // The answer maps each purchase-order number to its box-mark address.
                    var marks = bll.QueryCreateShippingMarkPdf(new[] { order });

                    // The confirmation call is found by method name, with the number anywhere in
                    // its body or URL.
                    Assert.Contains(gateway.Requests, r => ChoiceBllTests.Param(r, "method") == "aliexpress.ascp.po.confirmPurchaseOrder" && (r.Body + r.RawUrl).Contains(number));
                    // A confirmed order moves to the NoPurchase local state.
                    Assert.Equal(OrderLocalState.NoPurchase, order.LocalState);
                    Assert.Equal("https://marks.test/box.pdf", marks[number]);
                }
                finally
                {
                    // Runs even when an assertion fails, so the saved order is always removed
                    // through OrderDAL.Current.
                    OrderDAL.Current.ShiftDelete(order);
                }
            }
        }

        [Fact]
        public void Batch_removal_of_invalid_characters_keeps_a_picture_whose_address_begins_with_another_pictures_address()
        {
            using (new LocalServer(18015, r => (200, "[]")))
            {
                var bll = LoadedBLL();
                var product = Saved(bll, "lamp");
                ((ProductDetailNewForHtml)product.DetailSourceList.Single().WebDetail.Single()).Contents = "<p>Warm light灯</p><img src=\"http://img.test/lamp.jpg\"/><img src=\"http://img.test/lamp.jpg_50x50.jpg\"/>";
                // Saved again so that EditAndSaveData reads this description from the store.
                Assert.True(bll.EnsureLocalLatest(product, true, false));
                var detailModel = typeof(BatchEditHelper).Assembly.GetType("JSON.GTA.Choice.BatchEdit.Model.Detail");
                // Detail takes the shop, and en_MY, the description's locale, is the one locale it
                // is given to edit.
                var description = (JSON.GTA.Choice.BatchEdit.Model.IModel)Activator.CreateInstance(detailModel, _shop);
                ((List<Locale>)detailModel.GetProperty("LocaleTypes").GetValue(description)).Add(Locale.en_MY);
                // 去除无效字符
                description.SelectedProcessorIndex = 4;
                var edit = typeof(BatchEditHelper).GetMethod("EditAndSaveData", BindingFlags.NonPublic | BindingFlags.Instance);

                // The edit of the stored product must report success.
                Assert.True((bool)edit.Invoke(new BatchEditHelper(), new object[] { bll, product.ProLocalId, new[] { new ActionItem(description) }, false }));

                var saved = bll.QureyLocalProductById(product.ProLocalId);
                // Only the Chinese character is gone; both image tags are kept whole, so the
                // shorter address did not cut into the longer one.
                Assert.Equal("<p>Warm light</p><img src=\"http://img.test/lamp.jpg\"/><img src=\"http://img.test/lamp.jpg_50x50.jpg\"/>",
                    ((ProductDetailNewForHtml)saved.DetailSourceList.Single(d => d.LocaleType == Locale.en_MY).WebDetail.Single()).Contents);
            }
        }

        [Fact]
        public void A_batch_edit_of_the_title_adds_no_title_entry_to_the_product()
        {
            using (new LocalServer(18015, r => (200, "[]")))
            {
                var bll = LoadedBLL();
                var product = Saved(bll, "Desk lamp");
                var subjectModel = typeof(BatchEditHelper).Assembly.GetType("JSON.GTA.Choice.BatchEdit.Model.Subject");
                // Created with nonPublic true; the title edit then applies only to the locales
                // added to LocaleTypes.
                var title = (JSON.GTA.Choice.BatchEdit.Model.IModel)Activator.CreateInstance(subjectModel, true);
                ((List<Locale>)subjectModel.GetProperty("LocaleTypes").GetValue(title)).Add(Locale.Default);
                title.SelectedProcessorIndex = 0;
                // New is put in front of the title.
                title.GetSelectedProcessor().SetArgument("New ");
                var edit = typeof(BatchEditHelper).GetMethod("EditAndSaveData", BindingFlags.NonPublic | BindingFlags.Instance);

                Assert.True((bool)edit.Invoke(new BatchEditHelper(), new object[] { bll, product.ProLocalId, new[] { new ActionItem(title) }, false }));

                var saved = bll.QureyLocalProductById(product.ProLocalId).SubjectList;
                // The list keeps its size: the edit changed the Locale.Default entry instead of
                // adding one.
                Assert.Equal(product.SubjectList.Count, saved.Count);
                Assert.Equal("New Desk lamp", saved.Single(s => s.Locale == Locale.Default).Subject);
            }
        }

        [Fact]
        public void Batch_removal_of_pictures_passes_over_a_product_with_no_pictures()
        {
            // Images is null, not an empty list.
            var product = new ChoiceProductInfo { Subject = "bare lamp", Images = null };
            var images = (JSON.GTA.Choice.BatchEdit.Model.IModel)Activator.CreateInstance(typeof(BatchEditHelper).Assembly.GetType("JSON.GTA.Choice.BatchEdit.Model.Images"), _shop);
            // 移除 图片, keeping the first picture
            images.SelectedProcessorIndex = 1;

            // Process is called directly on the ActionItem, with no store involved.
            new ActionItem(images).Process(product);

            // The product passes through with Images still null and no exception.
            Assert.Null(product.Images);
        }

        [Fact]
        public void A_saved_action_that_changes_a_custom_property_by_name_is_rebuilt_with_its_value()
        {
            // Created with nonPublic true, so a constructor that is not public is also found.
            var customs = (JSON.GTA.Choice.BatchEdit.Model.IModel)Activator.CreateInstance(typeof(BatchEditHelper).Assembly.GetType("JSON.GTA.Choice.BatchEdit.Model.CustomProperties"), true);
            // 根据属性名修改值, as the batch window adds it and a template stores it
            var live = new ActionItem(customs);
            // One custom property, Colour, with the value Blue.
            var product = new ChoiceProductInfo { CustomPropertyList = new System.Collections.ObjectModel.ReadOnlyCollection<AliProductCustomProperty>(new[] { new AliProductCustomProperty { Name = "Colour", Value = "Blue" } }) };

            // The rebuilt action takes its argument as stored JSON naming Colour and Red. It also
            // takes processor index 0 and the live item's argument name and processor title.
            var rebuilt = new ActionItem(customs, "{\"Name\":\"Colour\",\"Value\":\"Red\"}", live.ArgumentName, 0, live.ProcessorTitle, "", _shop, null, null);
            rebuilt.Process(product);

            // The property found by name gets the stored value Red.
            Assert.Equal("Red", product.CustomPropertyList.Single().Value);
        }

        [Fact]
        public void Batch_replacement_of_a_description_picture_reaches_the_picture_modules()
        {
            var detailModel = typeof(BatchEditHelper).Assembly.GetType("JSON.GTA.Choice.BatchEdit.Model.DetailForImage");
            // DetailForImage takes the shop, and en_MY is the one locale it is given to edit.
            var description = (JSON.GTA.Choice.BatchEdit.Model.IModel)Activator.CreateInstance(detailModel, _shop);
            ((List<Locale>)detailModel.GetProperty("LocaleTypes").GetValue(description)).Add(Locale.en_MY);
            // 替换指定图片: the picture found in the descriptions and the one put in its place
            description.SelectedProcessorIndex = 3;
            // The selected processor's argument holds both picture lists the edit reads.
            var argument = description.GetSelectedProcessor().GetArgument();
            ((System.Collections.ObjectModel.ObservableCollection<DetailImageInfo>)argument.GetType().GetProperty("imageUrls").GetValue(argument)).Add(new DetailImageInfo("http://img.test/old.jpg", 1, 0));
            ((System.Collections.ObjectModel.ObservableCollection<JSON.GTA.Choice.BatchEdit.Processor.images>)argument.GetType().GetProperty("ReplaceImageUrls").GetValue(argument)).Add(new JSON.GTA.Choice.BatchEdit.Processor.images { Images = "http://img.test/new.jpg" });
            // A picture module holding old.jpg, placed in the en_MY mobile description.
            var picture = new ProductDetailNewForImge { Images = new[] { new MobileDetailForImageItem { ImgUrl = "http://img.test/old.jpg" } } };
            var product = new ChoiceProductInfo { DetailSourceList = new System.Collections.ObjectModel.ReadOnlyCollection<DeTailLocale>(new[] { new DeTailLocale { LocaleType = Locale.en_MY, MobileDetail = new List<ProductDetailNew> { picture } } }) };

            // Process runs directly on the product object.
            new ActionItem(description).Process(product);

            // The module's picture address is replaced in place.
            Assert.Equal("http://img.test/new.jpg", picture.Images.Single().ImgUrl);
        }

        /// <summary>
        /// Moving products into the shop (ProductImport, which opens WPF windows and does not load here) strips each
        /// description of the source shop's marketing modules through the shop's marketing layer, as here.
        /// </summary>
        [Fact]
        public void Moved_descriptions_lose_the_source_shops_marketing_modules()
        {
            // The shop's marketing layer, made from the shop alone.
            var marketing = MarketingModuleBLL.CreateInstances(_shop);
            // A paragraph followed by a kse:widget related-product element and a marketing-module
            // div wrapping a picture.
            var html = "<p>Warm light</p><kse:widget data-widget-type=\"relatedProduct\" id=\"7\"></kse:widget><div id=\"marketing-module-12\"><img src=\"http://img.test/ad.jpg\"/></div>";

            // Both passes run, ReaderAllConten first and ReaderAllContenNew on its result.
            var kept = marketing.ReaderAllContenNew(marketing.ReaderAllConten(html));

            // Only the paragraph is left.
            Assert.Equal("<p>Warm light</p>", kept);
        }

        [Fact]
        public void Synced_products_keep_their_titles_and_a_batch_edit_of_their_price_and_title_in_the_picked_language_is_saved()
        {
            // A template with {0} for the product id, {1} for the locale and {2} for the title
            // entries. They are filled by string.Replace, not string.Format, so the JSON's own
            // braces need no escaping.
            var detail = "{\"code\":\"0\",\"one_stop_service_product_dto\":{\"product_info_dto\":{\"product_id\":{0},\"category_id\":200001,\"locale\":\"{1}\","
                + "\"subject_list\":[{2}]},\"product_ext_dto\":{},\"multimedia\":{\"main_image_list\":[\"http://img.test/{0}.jpg\"]},"
                + "\"detail_source_list\":[{\"locale\":\"{1}\",\"web_detail\":\"<p>Warm light</p>\"}],"
                + "\"package_dto\":{\"gross_weight\":\"0.5\",\"package_length\":\"10\",\"package_width\":\"10\",\"package_height\":\"20\"},\"product_sku_list\":[{\"sku_code\":\"L-{0}\",\"supply_price\":\"12.5\",\"sku_id\":9{0}}]}}";
            // Per product id, the locale and the title entries, separated by a vertical bar. 802
            // is in zh_CN and also has an en_US title.
            var titles = new Dictionary<string, string>
            {
                { "801", "en_US|{\"locale\":\"en_US\",\"value\":\"Reading lamp 801\"}" },
                { "802", "zh_CN|{\"locale\":\"zh_CN\",\"value\":\"台灯 802\"},{\"locale\":\"en_US\",\"value\":\"Lamp 802\"}" }
            };
            using (new LocalServer(18015, r => (200, "[]")))
            using (ChoiceBllTests.Gateway((method, r) =>
            {
                // The gateway reads the requested product_id, splits its entry at the bar and
                // fills the template; for 801 that gives locale en_US and the title Reading lamp
                // 801.
                var id = ChoiceBllTests.Param(r, "product_id");
                var entry = titles[id].Split('|');
                return detail.Replace("{0}", id).Replace("{1}", entry[0]).Replace("{2}", entry[1]);
            }))
            {
                var bll = LoadedBLL();
                // Both products are downloaded and stored.
                var synced = new[] { bll.DownloadProduct(801), bll.DownloadProduct(802) };

                // Each product's Subject is its title in its own locale, so 802 shows its zh_CN
                // title.
                Assert.Equal(new[] { "Reading lamp 801", "台灯 802" }, synced.Select(p => p.Subject).ToArray());
                // The stored list summary keeps 801's title too.
                Assert.Equal("Reading lamp 801", new ProductDAL(_shop).GetAllProductSimplys(null).Single(p => p.ProductId == 801).Subject);

                // ProductPrice's selected processor is an AddNumberProcessor; Argument 2 adds 2 to
                // each supply price, so 12.5 becomes 14.5.
                var price = (JSON.GTA.Choice.BatchEdit.Model.IModel)Activator.CreateInstance(typeof(BatchEditHelper).Assembly.GetType("JSON.GTA.Choice.BatchEdit.Model.ProductPrice"), true);
                ((JSON.GTA.BatchEditBase.AddNumberProcessor)price.GetSelectedProcessor()).Argument = 2;
                // 标题 前面添加 "New " in the language picked in the window, which adds it to the model's LocaleTypes
                var subjectModel = typeof(BatchEditHelper).Assembly.GetType("JSON.GTA.Choice.BatchEdit.Model.Subject");
                var title = (JSON.GTA.Choice.BatchEdit.Model.IModel)Activator.CreateInstance(subjectModel, true);
                ((List<Locale>)subjectModel.GetProperty("LocaleTypes").GetValue(title)).Add(Locale.en_US);
                // Processor 0 with the argument New puts it in front of the en_US title.
                title.SelectedProcessorIndex = 0;
                title.GetSelectedProcessor().SetArgument("New ");
                // 描述 后面添加 in the same language
                var detailModel = typeof(BatchEditHelper).Assembly.GetType("JSON.GTA.Choice.BatchEdit.Model.Detail");
                var description = (JSON.GTA.Choice.BatchEdit.Model.IModel)Activator.CreateInstance(detailModel, _shop);
                ((List<Locale>)detailModel.GetProperty("LocaleTypes").GetValue(description)).Add(Locale.en_US);
                // Processor 1 appends the given HTML to the en_US description, as the Last check
                // below shows.
                description.SelectedProcessorIndex = 1;
                description.GetSelectedProcessor().SetArgument("<p>Sale</p>");
                var edit = typeof(BatchEditHelper).GetMethod("EditAndSaveData", BindingFlags.NonPublic | BindingFlags.Instance);

                // Each product gets the price, title and description actions in one call.
                foreach (var product in synced)
                    Assert.True((bool)edit.Invoke(new BatchEditHelper(), new object[] { bll, product.ProLocalId, new[] { new ActionItem(price), new ActionItem(title), new ActionItem(description) }, false }));

                var saved = synced.Select(p => bll.QureyLocalProductById(p.ProLocalId)).ToArray();
                // Both SKUs hold 12.5 + 2 = 14.5.
                Assert.All(saved, p => Assert.Equal(14.5, p.SkuPriceList.Single().SupplyPrice));
                // Both en_US titles are prefixed, including 802's, whose own locale is zh_CN.
                Assert.Equal(new[] { "New Reading lamp 801", "New Lamp 802" }, saved.Select(p => p.SubjectList.Single(s => s.Locale == Locale.en_US).Subject).ToArray());
                // The zh_CN title, in a locale the edit was not given, is kept as downloaded.
                Assert.Equal("台灯 802", saved[1].SubjectList.Single(s => s.Locale == Locale.zh_CN).Subject);
                // The appended paragraph is the last part of 801's en_US description.
                Assert.Equal("<p>Sale</p>", ((ProductDetailNewForHtml)saved[0].DetailSourceList.Single(d => d.LocaleType == Locale.en_US).WebDetail.Last()).Contents);
            }
        }

        /// <summary>
        /// Moving a captured product into the shop builds its SKUs from the capture mapping (ProductImport.SetProductAttr):
        /// a value the mapping holds no value entry for still gives a SKU, and the mapped one keeps its captured price.
        /// </summary>
        [Fact]
        public void Moved_skus_keep_a_value_the_mapping_has_no_entry_for()
        {
            // The captured SKU is Red at 9.9 with store code CUP-RED. The mapping sends attribute
            // 14's value Red to value id 29, and no entry covers 175.
            var mapping = new MappingModel
            {
                SourceProductInfo = new CaptureProduct { PriceSkuList = new[] { new SkuPriceProperty { Price = 9.9, StoreCode = "CUP-RED", SkuPropertyList = new[] { new ProductProperty { PropertyValueName = "Red" } } } } },
                CaptureSkuMappings = new List<CaptureAttrMapping>
                {
                    new CaptureAttrMapping { TargeAttrId = 14, CaptureAttrValueMappings = new List<CaptureAttrValueMapping> { new CaptureAttrValueMapping { SourceAttrValueName = "Red", TargeAttrValueId = 29 } } }
                }
            };

            // Two target SKU properties on attribute 14: 29, which the mapping covers, and 175,
            // which it does not.
            var skus = ProductImport.SetSkuPriceInfo(mapping, new List<AliProductSkuProperty> { new AliProductSkuProperty(14, 29), new AliProductSkuProperty(14, 175) });

            // Both values give a SKU; only the mapped one gets the captured store code, and the
            // other's is null.
            Assert.Equal(new[] { "CUP-RED", null }, skus.Select(s => s.SkuCode).ToArray());
            // The mapped SKU takes the captured price 9.9.
            Assert.Equal(9.9, skus[0].SupplyPrice);
        }

        /// <summary>
        /// The category window's tree (its view model, without the window): picking a leaf on level 2 after one on
        /// level 4 leaves no deeper level of the earlier pick.
        /// </summary>
        [Fact]
        public void A_leaf_picked_higher_up_clears_the_deeper_levels_of_the_earlier_pick()
        {
            var deep = new AliProductCategory { ID = 4 };
            var shallow = new AliProductCategory { ID = 5 };
            // In this tree, 1 holds 2 and 5, 2 holds 3, and 3 holds 4, so 4 is a pick on level 4
            // and 5 a pick on level 2.
            var tree = new[] { new AliProductCategory { ID = 1, ChildCategories = new[]
            {
                new AliProductCategory { ID = 2, ChildCategories = new[] { new AliProductCategory { ID = 3, ChildCategories = new[] { deep } } } }, shallow
            } } };
            // The view model is made without running a constructor, so only what
            // SetSelectedCategoryById sets is in play.
            var model = (JSON.GTA.Choice.Views.SelectProductCategoryViewModel)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(JSON.GTA.Choice.Views.SelectProductCategoryViewModel));

            // Picks id 4, searching from level 0, which fills the levels down to 4.
            model.SetSelectedCategoryById(tree, 4, 0);
            // Then picks 5, a child of 1.
            model.SetSelectedCategoryById(tree, 5, 0);

            Assert.Same(shallow, model.SelectedItem2);
            // Levels 3 and 4 from the earlier pick are cleared.
            Assert.Null(model.SelectedItem3);
            Assert.Null(model.SelectedItem4);
        }

        [Fact]
        public void A_title_of_only_spaces_is_left_as_it_is_by_first_letter_to_upper()
        {
            var subjectModel = typeof(BatchEditHelper).Assembly.GetType("JSON.GTA.Choice.BatchEdit.Model.Subject");
            // Created with nonPublic true; the edit then applies only to the Locale.Default title
            // added below.
            var title = (JSON.GTA.Choice.BatchEdit.Model.IModel)Activator.CreateInstance(subjectModel, true);
            ((List<Locale>)subjectModel.GetProperty("LocaleTypes").GetValue(title)).Add(Locale.Default);
            // 首字母大写
            title.SelectedProcessorIndex = title.Processors.ToList().FindIndex(p => p.Title == "第一个字母大写");
            // A Locale.Default title made of two spaces, with no letter to raise.
            var product = new ChoiceProductInfo { SubjectList = ChoiceProductInfo.SetSubject(null, "  ", Locale.Default) };

            new ActionItem(title).Process(product);

            // The two spaces come back unchanged, with nothing trimmed.
            Assert.Equal("  ", product.SubjectList.Single(s => s.Locale == Locale.Default).Subject);
        }
    }
}
