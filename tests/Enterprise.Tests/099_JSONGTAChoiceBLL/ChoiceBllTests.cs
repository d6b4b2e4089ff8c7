/*
 * Exercises the Choice product and order business objects end to end against local HTTP servers
 * that answer canned JSON, then checks both the requests they recorded and what landed in the
 * shop's local store. Each product test builds its business object for a shop with a fresh id,
 * polls until IsWaiting clears, calls one operation, and reads results back through ProductDAL,
 * the object's Datas, or the thrown exception. The order test also edits the global AppContext
 * account and shop list, and restores them in its finally block. Dispose tears down the per-shop
 * database folder, so no test sees another's data.
 */
using System;
using System.IO;
using System.Linq;
using JSON.GTA;
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.DAL.Impl;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using Newtonsoft.Json.Linq;
using Xunit;
using AppContext = JSON.GTA.AppContext;

namespace Enterprise.Tests.ChoiceBll
{
    /// <summary>
    /// The Choice business layer's jobs (099) through the Choice API against the shared local gateway
    /// (Miravia:Host, port 18112) and the Qimen gateway (QimenGatewayUrl, port 18013).
    /// </summary>
    public class ChoiceBllTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for every test, so each test gets its own shop id and
        /// database path. Some tests replace Setting before creating their business object, which
        /// then sees the new setting.
        /// </summary>
        private readonly OnlineShop _shop = new OnlineShop(ShopIds.Next(), ShopType.Choice, "cn-8001") { AccessToken = "tok-99", Nickname = "choice-99", Setting = new ChoiceShopSetting() };

        /// <summary>
        /// Runs after every test, whether it passed or failed, and removes the shop's database
        /// folder together with any picture files written into it.
        /// </summary>
        public void Dispose()
        {
            // Pooled SQLite connections are released first, so the shop's database files are no
            // longer held open when the folder is deleted.
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            // An IOException is ignored, for example when the test never created the folder or a
            // file is still locked; any other exception type still fails the test.
            try { Directory.Delete(_shop.GetShopDBPath(true), true); } catch (IOException) { }
        }

        /// <summary>The gateway's answer by API method name and request.</summary>
        internal static LocalServer Gateway(Func<string, LocalServer.Request, string> answer)
        {
            // Reads the API method name from the query string first, then from the form body.
            // Every request gets status 200 with whatever body the callback returns, so gateway
            // errors reach the code only through the JSON "code" field.
            return new LocalServer(18112, r => (200, answer(r.Query["method"] ?? r.Form["method"], r)));
        }

        /// <summary>
        /// Looks in the form body before the query string, the reverse of the order Gateway uses
        /// for the method name.
        /// </summary>
        internal static string Param(LocalServer.Request r, string name) => r.Form[name] ?? r.Query[name];

        /// <summary>
        /// Sync of online products: one list call names the ids, one detail call per id fills each
        /// product.
        /// </summary>
        [Fact]
        public void Product_sync_saves_the_shops_listed_products_locally_and_lists_them_with_their_titles()
        {
            // The {0} marks are filled with string.Replace rather than string.Format, because the
            // JSON braces would break Format. For product_id 501 the detail becomes titled "Lamp
            // 501", with sku_code "L-501" and sku_id 9501.
            var detail = "{\"code\":\"0\",\"one_stop_service_product_dto\":{\"product_info_dto\":{\"product_id\":{0},\"category_id\":200001,\"locale\":\"en_US\","
                + "\"subject_list\":[{\"locale\":\"zh_CN\",\"value\":\"台灯 {0}\"},{\"locale\":\"en_US\",\"value\":\"Lamp {0}\"}]},\"product_ext_dto\":{},\"multimedia\":{\"main_image_list\":[\"http://img.test/{0}.jpg\"]},"
                + "\"package_dto\":{\"gross_weight\":\"0.5\"},\"product_sku_list\":[{\"sku_code\":\"L-{0}\",\"supply_price\":\"12.5\",\"sku_id\":9{0}}]}}";
            // The list call always names ids 501 and 502. Every other method is treated as a
            // detail request and answered for the product_id the request carried.
            using (var gateway = Gateway((method, r) => method == "aliexpress.choice.products.list"
                ? "{\"code\":\"0\",\"result\":{\"total_count\":2,\"product_list\":[{\"product_id\":501},{\"product_id\":502}]}}"
                : detail.Replace("{0}", Param(r, "product_id"))))
            {
                var bll = ProductBLL.CreateInstance(_shop);
                // Waits at most 200 × 50 ms = 10 s for the object to finish its own start-up work.
                // The loop does not fail on timeout; the test simply goes on.
                for (int i = 0; i < 200 && bll.IsWaiting; i++) System.Threading.Thread.Sleep(50);

                // The GTATask carries a no-op action; only the requests and stored rows are
                // checked afterwards.
                bll.NewDownloadAll(true, new[] { ChoiceOnlineState.ONLINE }, new GTATask("同步", new Action(() => { })));

                var list = gateway.Requests.First(r => Param(r, "method") == "aliexpress.choice.products.list");
                // The online-state filter travels as JSON inside the search_condition_do parameter
                // of the list call.
                Assert.Contains("\"product_status\":\"ONLINE\"", Param(list, "search_condition_do"));
                var stored = new ProductDAL(_shop).GetAllProducts().OrderBy(p => p.ProductId).ToArray();
                Assert.Equal(new long?[] { 501, 502 }, stored.Select(p => p.ProductId).ToArray());
                // Every saved row got a positive local key from the store.
                Assert.All(stored, p => Assert.True(p.ProLocalId > 0));
                // After ordering by id, stored[0] is product 501.
                Assert.Equal(ChoiceOnlineState.ONLINE, stored[0].OnlineState);
                // the page's rows, as the sync leaves them, carry each title in its product's language
                Assert.Equal(new[] { "Lamp 501", "Lamp 502" }, bll.Datas.OrderBy(p => p.ProductId).Select(p => p.Subject).ToArray());
            }
        }

        /// <summary>
        /// Publishing a product saved only locally: its picture is uploaded, the product is posted,
        /// and the returned id is written back locally.
        /// </summary>
        [Fact]
        public void Publishing_posts_the_local_product_and_keeps_it_with_its_new_id_awaiting_approval()
        {
            // the picture as the capture keeps it, a local file, which publishing uploads first
            var picture = Path.Combine(Directory.CreateDirectory(_shop.GetShopDBPath(true)).FullName, "lamp.jpg");
            // Writes a small fixed byte sequence as the picture file inside the shop's folder,
            // which Dispose later deletes with the folder.
            File.WriteAllBytes(picture, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0, 0x10, 0x4A, 0x46, 0x49, 0x46, 0, 1, 0xFF, 0xD9 });
            // Port 18015 answers an empty JSON array to every request for as long as the test
            // runs.
            using (new LocalServer(18015, r => (200, "[]")))
            using (var gateway = Gateway((method, r) => method == "aliexpress.choice.product.post" ? "{\"code\":\"0\",\"product_id\":601}"
                : "{\"code\":\"0\",\"result\":{\"success\":true,\"url\":\"https://ae01.alicdn.com/kf/lamp.jpg\"}}"))
            {
                // The post call returns product id 601. Any other method, such as the picture
                // upload, gets a success result carrying a hosted image URL.
                var bll = ProductBLL.CreateInstance(_shop);
                for (int i = 0; i < 200 && bll.IsWaiting; i++) System.Threading.Thread.Sleep(50);
                // Gives the single SKU a code, a supply price, and a weight and box size, so the
                // posted DTO has package data.
                var sku = new ChoiceProductSkuPrice(new System.Collections.Generic.List<AliProductSkuProperty>()) { SkuCode = "L-1", SupplyPrice = 12.5, PackagWeight = 0.5, PackageLength = 10, PackageWidth = 10, PackageHeight = 20 };
                var product = new ChoiceProductInfo
                {
                    Subject = "Desk lamp",
                    CategoryId = 200001,
                    LocaleType = Locale.en_MY,
                    Images = AliProductImage.Create(new[] { picture }),
                    SkuPriceList = new System.Collections.ObjectModel.ReadOnlyCollection<ChoiceProductSkuPrice>(new[] { sku }),
                    DetailSourceList = new System.Collections.ObjectModel.ReadOnlyCollection<DeTailLocale>(new[]
                    {
                        new DeTailLocale { LocaleType = Locale.en_MY, WebDetail = new System.Collections.Generic.List<ProductDetailNew> { new ProductDetailNewForHtml { Contents = "<p>Warm light</p>" } } }
                    })
                };

                // saved by the product editor first, then published
                Assert.True(bll.EnsureLocalLatest(product));
                // On failure the assertion message shows the product's ErrorMessage, which carries
                // the reason publishing stopped.
                Assert.True(bll.ReleaseProduct(product), product.ErrorMessage);

                // Single also proves the product was posted exactly once.
                var post = gateway.Requests.Single(r => Param(r, "method") == "aliexpress.choice.product.post");
                Assert.Contains("Desk lamp", Param(post, "one_stop_service_product_dto"));
                // The posted DTO carries the uploaded URL, which shows the local picture path was
                // replaced before posting.
                Assert.Contains("https://ae01.alicdn.com/kf/lamp.jpg", Param(post, "one_stop_service_product_dto"));
                Assert.Equal(601, product.ProductId);
                Assert.Equal(ChoiceOnlineState.PENDING_APPROVAL, product.OnlineState);
                var stored = new ProductDAL(_shop).GetAllProducts().Single();
                Assert.Equal(601, stored.ProductId);
                // The stored copy has the new id and LocalState 产品, so the product counts as a
                // platform product from then on.
                Assert.Equal(ChoiceLocalState.产品, stored.LocalState);
            }
        }

        /// <summary>
        /// A product with SizeChartId set is published while the size chart server on port 18013
        /// answers 500 "busy" to everything.
        /// </summary>
        [Fact]
        public void Publishing_keeps_the_size_chart_failure_on_the_published_product()
        {
            var picture = Path.Combine(Directory.CreateDirectory(_shop.GetShopDBPath(true)).FullName, "sneakers.jpg");
            File.WriteAllBytes(picture, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0, 0x10, 0x4A, 0x46, 0x49, 0x46, 0, 1, 0xFF, 0xD9 });
            // the size chart gateway is down when the product goes out
            using (new LocalServer(18013, r => (500, "busy")))
            using (new LocalServer(18015, r => (200, "[]")))
            using (Gateway((method, r) => method == "aliexpress.choice.product.post" ? "{\"code\":\"0\",\"product_id\":602}"
                : "{\"code\":\"0\",\"result\":{\"success\":true,\"url\":\"https://ae01.alicdn.com/kf/sneakers.jpg\"}}"))
            {
                // The product post and picture upload still succeed on the shared gateway; only
                // the size chart step fails.
                var bll = ProductBLL.CreateInstance(_shop);
                for (int i = 0; i < 200 && bll.IsWaiting; i++) System.Threading.Thread.Sleep(50);
                var sku = new ChoiceProductSkuPrice(new System.Collections.Generic.List<AliProductSkuProperty>()) { SkuCode = "S-1", SupplyPrice = 9.5, PackagWeight = 0.5, PackageLength = 10, PackageWidth = 10, PackageHeight = 20 };
                var product = new ChoiceProductInfo
                {
                    Subject = "Sneakers",
                    CategoryId = 200001,
                    LocaleType = Locale.en_MY,
                    SizeChartId = 71,
                    Images = AliProductImage.Create(new[] { picture }),
                    SkuPriceList = new System.Collections.ObjectModel.ReadOnlyCollection<ChoiceProductSkuPrice>(new[] { sku }),
                    DetailSourceList = new System.Collections.ObjectModel.ReadOnlyCollection<DeTailLocale>(new[]
                    {
                        new DeTailLocale { LocaleType = Locale.en_MY, WebDetail = new System.Collections.Generic.List<ProductDetailNew> { new ProductDetailNewForHtml { Contents = "<p>Light sole</p>" } } }
                    }),
                    ErrorMessage = "old message"
                };
                // The product is saved locally first, as in the publishing test, so publishing has
                // a stored row to update.
                Assert.True(bll.EnsureLocalLatest(product));

                // Publishing still reports success, even though the size chart update failed.
                Assert.True(bll.ReleaseProduct(product), product.ErrorMessage);

                Assert.Equal(602, product.ProductId);
                // The old message is replaced by one that starts with the size chart failure
                // notice; only the prefix is fixed, so the gateway's error text after it may vary.
                Assert.StartsWith("发布产品成功，尺码模板更新失败", product.ErrorMessage);
                // The same message is written to the stored row, so it is still there after a
                // reload.
                Assert.Equal(product.ErrorMessage, new ProductDAL(_shop).GetAllProducts().Single().ErrorMessage);
            }
        }

        /// <summary>
        /// Size charts for a category are read from the gateway on port 18013, which answers in a
        /// wrapped *_response envelope.
        /// </summary>
        [Fact]
        public void Size_charts_of_a_category_are_read_with_the_default_one_marked()
        {
            // is_default arrives as the strings "true" and "false" and is read into a boolean,
            // which prints as True and False in the assertion.
            const string answer = "{\"aliexpress_postproduct_getsizechartinfobycategoryi_response\":{\"result\":{\"sizechart_dto_list\":["
                + "{\"sizechart_id\":71,\"name\":\"Shoes EU\",\"model_name\":\"EU\",\"is_default\":\"true\"},{\"sizechart_id\":72,\"name\":\"Shoes US\",\"model_name\":\"US\",\"is_default\":\"false\"}]}}}";
            using (var gateway = new LocalServer(18013, r => LocalServer.Json(answer)))
            {
                var charts = ProductBLL.CreateInstance(_shop).GetSizeChartList(200001);

                // The category id is sent as the form field category_id in its decimal string
                // form.
                Assert.Equal("200001", gateway.Requests.Single(r => r.Form["method"] == "aliexpress.postproduct.getsizechartinfobycategoryi").Form["category_id"]);
                Assert.Equal(new[] { "71 Shoes EU EU True", "72 Shoes US US False" }, charts.Select(c => c.SizeChartId + " " + c.Name + " " + c.ModelName + " " + c.Default).ToArray());
            }
        }

        /// <summary>
        /// Orders are downloaded for every account Choice shop, sorted onto tabs, one is confirmed,
        /// and the confirmed one then shows as awaiting shipment.
        /// </summary>
        [Fact]
        public void Downloaded_purchase_orders_land_on_their_state_tabs_and_a_confirmed_one_is_handed_to_the_carriers()
        {
            var shop = _shop;
            // Called before the account is set; this test relies on its side effects on the web
            // layer.
            WebUtility.OptimalRoute();
            // AppContext is process-wide, so everything changed from here on is undone in the
            // finally block, even when an assertion fails.
            AppContext.SetAccount(new MemberInfo { Id = 99, Account = "seller", Password = "pw" }, null, new OnlineShop[0]);
            // the account's only Choice shop is this one, whatever shops other tests left
            var others = AppContext.AssociatedShops.Where(s => s.ShopType == ShopType.Choice).ToArray();
            // The removed shops are kept in others so the finally block can add them back.
            foreach (var other in others) AppContext.AssociatedShops.Remove(other);
            AppContext.AssociatedShops.Add(shop);
            // Notifies listeners after the shop list is edited, so later lookups see only this
            // shop.
            AppContext.OnShopChange();
            try
            {
                // one order in each state the download asks for: to confirm, not yet shipped, shipped to the warehouse, finished, closed;
                // and one backup order not yet shipped ("b");
                // order numbers are the platform's own, so each run has its own
                var po = "PO-" + shop.ShopId + "-";
                // The five states the test expects the download to query. Each pageQuery whose
                // status is among them gets one order, numbered po plus the status code.
                var states = new[] { OrderOnlineState.ToBeConfirmed, OrderOnlineState.WaitForSupplierSend, OrderOnlineState.WaitBuyerAcceptGoods, OrderOnlineState.Finish, OrderOnlineState.Closed };
                using (new LocalServer(18015, r => (200, "[]")))
                using (var gateway = Gateway((method, r) =>
                {
                    switch (method)
                    {
                        case "aliexpress.ascp.po.pageQuery":
                            // The query arrives as JSON in param0; its status and order_type
                            // select the answer.
                            var query = JObject.Parse(Param(r, "param0"));
                            var status = (int)query["status"];
                            // A query for order type AllInFive marks its order number with a "b"
                            // suffix.
                            var backup = (long)query["order_type"] == (long)ChoiceOrderType.AllInFive ? "b" : "";
                            // A backup query gets an order only for status 43. So status 43 yields
                            // both "…43" and "…43b", while a backup query for 44 gets an empty
                            // data array.
                            return "{\"code\":\"0\",\"result\":{\"success\":true,\"total_count\":1,\"data\":[" + (states.Contains((OrderOnlineState)status) && (backup == "" || status == 43)
                                ? "{\"purchase_order_no\":\"" + po + status + backup + "\",\"status\":" + status + ",\"store_name\":\"Warehouse 9\",\"gmt_create\":" + DateTimeOffset.Now.ToUnixTimeMilliseconds() + "}" : "") + "]}}";
                        case "aliexpress.ascp.po.item.query":
                            // Each item query echoes its order number back, with barcode "B-" plus
                            // that number, quantity 2 and price 3.00.
                            var number = (string)JObject.Parse(Param(r, "purchase_order_item_query"))["purchase_order_no"];
                            return "{\"code\":\"0\",\"result\":{\"success\":true,\"total_count\":1,\"data_list\":[{\"purchase_order_no\":\"" + number
                                + "\",\"title\":\"Cup\",\"barcode\":\"B-" + number + "\",\"quantity\":\"2\",\"purchase_price_dec\":\"3.00\",\"sc_item_id\":7}]}}";
                        // Any other method, including the confirm call, gets a plain success
                        // result.
                        default:
                            return "{\"code\":\"0\",\"result\":{\"success\":true}}";
                    }
                }))
                {
                    // as the order page does: its list loaded, the download button's task on the task engine, the page opened again
                    var bll = OrderBLL.CreateInstance();
                    // The list is loaded, the download runs, and the test waits up to 600 × 50 ms
                    // = 30 s for it to finish. Loading again then picks up the downloaded orders,
                    // as reopening the page would.
                    bll.BeginInitialize();
                    bll.DownloadShopOrder();
                    for (int i = 0; i < 600 && bll.IsDownloading; i++) System.Threading.Thread.Sleep(50);
                    bll.BeginInitialize();

                    // Builds one entry per tab: the tab's count, then the order numbers it
                    // contains with the po prefix removed, sorted. For example "2:44,47" means two
                    // orders, po+"44" and po+"47".
                    Func<string[]> tabs = () => bll.Categories.Select(c => c.Count + ":" + string.Join(",", bll.Datas.Where(c.Filter).Select(o => o.PurchaseOrderNo.Substring(po.Length)).OrderBy(n => n))).ToArray();
                    // all, 待确认, 待发货, 待仓库收货, 收货完成, 备仓订单, 已取消
                    Assert.Equal(new[] { "6:43,43b,44,46,47,48", "1:48", "1:43", "0:", "2:44,47", "1:43b", "1:46" }, tabs());

                    // Categories[1] is the 待确认 tab, which before the confirm holds only order 48.
                    bll.Confirm(bll.Datas.Where(bll.Categories[1].Filter).ToArray());

                    // Order 48 leaves the 待确认 tab, which now shows "0:", and joins 43 on the 待发货
                    // tab. The all tab still counts 6.
                    Assert.Equal(new[] { "6:43,43b,44,46,47,48", "0:", "2:43,48", "0:", "2:44,47", "1:43b", "1:46" }, tabs());
                }

                // Runs after the gateway is disposed, so the result comes from locally stored
                // orders. It holds the two unshipped ones and the newly confirmed 48.
                var orders = JSON.GTA.ShopOrders.AwaitingShipment(shop).OrderBy(o => o.Number).ToArray();
                Assert.Equal(new[] { po + "43", po + "43b", po + "48" }, orders.Select(o => o.Number).ToArray());
                // The receiver name comes from the order's store_name.
                Assert.Equal("Warehouse 9", orders[0].Receiver.Name);
                // The product's SKU code comes from the item's barcode.
                Assert.Equal("B-" + po + "48", orders[2].Products.Single().SkuCode);
            }
            finally
            {
                // Removes this shop, puts the other Choice shops back, and then deletes every
                // stored order of this shop, since the order store is not inside the per-shop
                // folder that Dispose removes.
                AppContext.AssociatedShops.Remove(shop);
                foreach (var other in others) AppContext.AssociatedShops.Add(other);
                AppContext.OnShopChange();
                foreach (var old in OrderDAL.Current.GetOrderList(null, new ChoiceOrderFilter()).Where(o => o.CurrentShop?.ShopId == shop.ShopId))
                    OrderDAL.Current.ShiftDelete(old);
            }
        }

        [Fact]
        public void Prohibited_word_check_asks_the_platform_and_names_each_word_where_it_stands()
        {
            // The setting is replaced before the business object is created, so detection uses
            // DetectionType.Line.
            _shop.Setting = new ChoiceShopSetting { DetectionTypes = new[] { DetectionType.Line } };
            const string answer = "{\"aliexpress_postproduct_findproductprohibitedwords_response\":{\"result\":{"
                + "\"title_prohibited_words\":[{\"primary_word\":\"gucci\",\"types\":[\"BRAND_TYPE\"]}],"
                + "\"detail_prohibited_word\":[{\"primary_word\":\"replica\",\"types\":[\"FORBIDEN_TYPE\",\"TORT_TYPE\"]}]}}}";
            using (var gateway = new LocalServer(18013, r => LocalServer.Json(answer)))
            {
                var bll = ProductBLL.CreateInstance(_shop);
                for (int i = 0; i < 200 && bll.IsWaiting; i++) System.Threading.Thread.Sleep(50);
                var product = new ChoiceProductInfo
                {
                    CategoryId = 200001,
                    Subject = "Gucci style bag",
                    DetailSourceList = new System.Collections.ObjectModel.ReadOnlyCollection<DeTailLocale>(new[]
                    {
                        new DeTailLocale { LocaleType = Locale.Default, WebDetail = new System.Collections.Generic.List<ProductDetailNew> { new ProductDetailNewForHtml { Contents = "<p>A replica bag</p>" } } }
                    })
                };

                // A non-empty answer makes the check throw ProhibitedException rather than return.
                var ex = Assert.Throws<ProhibitedException>(() => bll.FindAeProductProhibitedWords(product));

                var form = gateway.Requests.Single(r => r.Form["method"] == "aliexpress.postproduct.findproductprohibitedwords").Form;
                Assert.Equal("Gucci style bag", form["title"]);
                // The detail is sent as plain text: the <p> tags of the HTML detail are removed.
                Assert.Equal("A replica bag", form["detail"]);
                // Details list the detail word before the title word, even though the answer gives
                // title words first. Each word's types are joined in the order they arrived.
                Assert.Equal(new[] { ProhibitedKind.Detail + " replica FORBIDEN_TYPE,TORT_TYPE", ProhibitedKind.Title + " gucci BRAND_TYPE" },
                    ex.Details.Select(d => d.Kind + " " + d.PrimaryWord + " " + string.Join(",", d.Types)).ToArray());
            }
        }

        [Fact]
        public void Batch_prohibited_word_filtering_cleans_every_product_titled_in_english_only()
        {
            // With TortActionType.Filtration, found words are removed from the products instead of
            // being reported.
            _shop.Setting = new ChoiceShopSetting { DetectionTypes = new[] { DetectionType.Line }, SelectTortActionType = TortActionType.Filtration };
            const string answer = "{\"aliexpress_postproduct_findproductprohibitedwords_response\":{\"result\":{"
                + "\"title_prohibited_words\":[{\"primary_word\":\"acme\",\"types\":[\"BRAND_TYPE\"]}]}}}";
            using (new LocalServer(18013, r => LocalServer.Json(answer)))
            {
                var bll = ProductBLL.CreateInstance(_shop);
                for (int i = 0; i < 200 && bll.IsWaiting; i++) System.Threading.Thread.Sleep(50);
                var products = new[] { "Acme style bag", "Acme style belt" }.Select(title => new ChoiceProductInfo
                {
                    CategoryId = 200001,
                    Subject = title,
                    LocaleType = Locale.en_US,
                    SubjectList = new System.Collections.Generic.List<ChoiceProductSubject> { new ChoiceProductSubject { Locale = Locale.en_US, Subject = title } }
                }).ToArray();

                // Each English title loses the brand word regardless of case: "Acme style bag"
                // becomes "style bag", without the space left behind.
                bll.CheckProhibitedProcess(products);

                // Single also shows no subject in another language was added.
                Assert.Equal(new[] { "style bag", "style belt" }, products.Select(p => p.SubjectList.Single().Subject).ToArray());
            }
        }

        [Fact]
        public void Clearing_a_prohibited_word_removes_it_as_written_from_the_custom_properties()
        {
            // No server is started here: clearing a word works locally.
            var bll = ProductBLL.CreateInstance(_shop);
            for (int i = 0; i < 200 && bll.IsWaiting; i++) System.Threading.Thread.Sleep(50);
            var product = new ChoiceProductInfo
            {
                CustomPropertyList = new System.Collections.ObjectModel.ReadOnlyCollection<AliProductCustomProperty>(new[] { new AliProductCustomProperty { Name = "Style", Value = "Acme+ style case" } })
            };

            // "Acme+" is removed as the literal text, plus sign included, from the custom property
            // value.
            bll.ClearWord(product, new ProhibitedException(new[] { new ProhibitedInfo(ProhibitedKind.ExtendedField, "Acme+", new[] { ProhibitedType.BRAND_TYPE }) }));

            // Unlike title filtering, the removal leaves the leading space in place: "Acme+ style
            // case" becomes " style case".
            Assert.Equal(" style case", product.CustomPropertyList.Single().Value);
        }

        [Fact]
        public void Product_sync_stops_with_the_gateways_error_after_its_retries()
        {
            // Every call fails with the IllegalAccessToken code, while still being answered with
            // HTTP 200.
            using (var gateway = Gateway((method, r) => "{\"code\":\"IllegalAccessToken\",\"message\":\"The specified access token is invalid\"}"))
            {
                var bll = ProductBLL.CreateInstance(_shop);
                for (int i = 0; i < 200 && bll.IsWaiting; i++) System.Threading.Thread.Sleep(50);

                // ThrowsAny also accepts exception types derived from Exception, so the exact type
                // thrown is not pinned down.
                var ex = Assert.ThrowsAny<Exception>(() => bll.NewDownloadAll(true, new[] { ChoiceOnlineState.ONLINE }, new GTATask("同步", new Action(() => { }))));

                Assert.Equal("同步产品失败，请稍后重试！", ex.Message);
                // The gateway's own message survives as the inner exception.
                Assert.Contains("The specified access token is invalid", ex.InnerException.Message);
                // Four requests in all reach the gateway before the sync gives up.
                Assert.Equal(4, gateway.Requests.Count);
                // Nothing is stored when the sync fails.
                Assert.Empty(new ProductDAL(_shop).GetAllProducts());
            }
        }
    }
}
