using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using Enterprise.Tests.AccountStandIn;
using Garnevex.Logistics.Sdk.Enums;
using JSON.GTA;
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Choice.DAL.Impl;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.LogisticsNew.BLL;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.LogisticsNew.ViewModel;
using JSON.GTA.LogisticsNew.Views;
using Newtonsoft.Json;
using Xunit;
using AppContext = JSON.GTA.AppContext;

namespace Enterprise.Tests.LogisticsNew
{
    /// <summary>
    /// IDisposable so xUnit calls Dispose after every test, undoing the process-wide statics the
    /// constructor changes even when the test fails.
    /// </summary>
    public class LogisticsCentreTests : IDisposable
    {
        /// <summary>
        /// A Guid in N format adds 32 hex digits, so no two instances share a folder; the folder is
        /// only written once something is saved, and Dispose deletes it recursively.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "logisticscentre-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The same instance is refreshed in the constructor and in Dispose, and tests read its
        /// Accounts and LogisticsDatas back after saving through view models.
        /// </summary>
        private readonly LogisticsBLL _bll = LogisticsBLL.CreateInstance();
        private readonly MainThread _main = new MainThread();
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the application's own
        /// operation before the constructor replaces it, and Dispose can restore it.
        /// </summary>
        private readonly AsyncOperation _windowsThread = AppContext.asyncOperation;

        /// <summary>The windows' main thread: work sent to it runs at once, callbacks posted to it wait for the test.</summary>
        private sealed class MainThread : SynchronizationContext
        {
            /// <summary>
            /// BlockingCollection defaults to a FIFO queue, so posted callbacks come out of Next in
            /// the order they were posted.
            /// </summary>
            private readonly BlockingCollection<Action> _posted = new BlockingCollection<Action>();
            /// <summary>
            /// Send runs the work inline on the caller's thread, so synchronous calls to the
            /// windows' thread finish before the caller goes on.
            /// </summary>
            public override void Send(SendOrPostCallback d, object state) => d(state);
            /// <summary>
            /// Post only queues the callback; nothing posted runs until the test takes it, which
            /// lets the test assert between steps.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => _posted.Add(() => d(state));
            /// <summary>
            /// Next hands back the callback without running it; callers write _main.Next()() to
            /// take and run one.
            /// </summary>
            public Action Next()
            {
                // Waits up to 30000 ms; if nothing was posted by then the assert fails the test
                // rather than leaving it blocked.
                Assert.True(_posted.TryTake(out var callback, 30000));
                return callback;
            }
        }

        public LogisticsCentreTests()
        {
            // AsyncOperationManager.CreateOperation captures SynchronizationContext.Current, so
            // _main is installed just for that call and the previous context, possibly null, is
            // put back straight after. Later posts through AppContext.asyncOperation land in
            // _main's queue whichever thread makes them.
            var current = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(_main);
            AppContext.asyncOperation = AsyncOperationManager.CreateOperation(null);
            SynchronizationContext.SetSynchronizationContext(current);
            // The carrier SDK reads its carrier list once a process; the SDK's tests write RENLALOR's, pointed at their local server.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(GarnevexLogisticsSdkLogistics.LogisticsServiceTests).TypeHandle);
            // An empty folder plus Refresh means each test starts with no saved accounts or
            // channels of its own.
            LogisticsBLL.DataFolder = _dir;
            _bll.Refresh();
        }

        public void Dispose()
        {
            // Undoes setup: the saved operation first, then a null DataFolder with a Refresh so
            // the BLL drops this test's data, and only then the folder on disk.
            AppContext.asyncOperation = _windowsThread;
            LogisticsBLL.DataFolder = null;
            _bll.Refresh();
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Builds an account without the account window. AccountInfo is a JSON array of code/value
        /// pairs with CustomerId first and a fixed Token second, so element [0] of a read-back
        /// account is its customer id.
        /// </summary>
        private static LogisticsCompanyAccount Account(string name, string customerId)
        {
            return new LogisticsCompanyAccount
            {
                Name = name,
                AccountInfo = JsonConvert.SerializeObject(new[] { new LogisticsConfig { Code = "CustomerId", Value = customerId }, new LogisticsConfig { Code = "Token", Value = "T1" } })
            };
        }

        /// <summary>Choice orders to pack, as the start's ShopOrders hands them to the submit window (no country, no street).</summary>
        private static List<LogisticsOrder2> ShopOrdersOf(params string[] numbers)
        {
            // A throwaway Choice shop; it stays in AppContext.AssociatedShops only while
            // ShopOrders reads its orders.
            var shop = new OnlineShop { ShopId = 69901, ShopType = ShopType.Choice, ShopIdentity = "choice69" };
            AppContext.AssociatedShops.Add(shop);
            foreach (var number in numbers)
            {
                // Each order is in PackDelivery state with one line of two cups at 2.5 and a
                // barcode, which is what the test hands to AwaitingShipment.
                var order = new ChoiceOrder { CurrentShop = shop, PurchaseOrderNo = number, LocalState = OrderLocalState.PackDelivery, StoreName = "Warehouse 7" };
                order.OrderProducts = new[] { new ChoiceOrderProduct(shop, order) { ProductId = 11, ProductName = "Cup", Quantity = 2, PurchasePriceDec = 2.5, Barcode = "B-11" } };
                OrderDAL.Current.AddOrder(order);
            }
            // Sorted by number so callers can treat orders[0] as PO-69-1 and orders[1] as PO-69-2.
            var orders = ShopOrders.AwaitingShipment(shop).OrderBy(o => o.Number).ToList();
            // Once converted, the shop's orders are deleted from OrderDAL and the shop is dropped,
            // so the DAL keeps none of them while the returned list is still usable.
            foreach (var made in OrderDAL.Current.GetOrderList(null, new ChoiceOrderFilter()).Where(o => o.CurrentShop?.ShopId == shop.ShopId))
                OrderDAL.Current.ShiftDelete(made);
            AppContext.AssociatedShops.Remove(shop);
            return orders;
        }

        /// <summary>An account saved as the account window saves it: the carrier file's account fields, each given a value.</summary>
        private static void SaveAccount(List<LogisticsChannelConfigBase> fields, string name, string customerId)
        {
            // The foreach casts each field to ConfigForValue; CustomerId gets the given id and
            // every other field gets the token T1.
            foreach (ConfigForValue field in fields)
                field.Value = field.Code == "CustomerId" ? customerId : "T1";
            var window = new EditAccountViewModel(fields, LogisticsCompanyEnum.RENLALOR, LogisticsCompanyEnum.RENLALOR, null) { CustomName = name };
            // Configs is rebuilt from every field's GetProperties after the values are set, so it
            // carries the values Save stores.
            window.Configs = new ReadOnlyCollection<LogisticsConfig>(fields.SelectMany(f => f.GetProperties()).ToList());
            Assert.True(window.Save());
        }

        /// <summary>
        /// One channel CH1 tied to warehouse W1, and a warehouse list naming W1 Shenzhen; the form
        /// joins them into the title Parcel(Shenzhen).
        /// </summary>
        private const string Channels = "[{\"Code\":\"CH1\",\"Name\":\"Parcel\",\"warehouseId\":\"W1\"}]";
        private const string Warehouses = "{\"errorMsg\":\"\",\"data\":[{\"warehouseId\":\"W1\",\"warehouseName\":\"Shenzhen\"}]}";

        /// <summary>Runs the channel form's load callback, then the callback of the channel query it starts.</summary>
        private void Loaded()
        {
            // The second callback only exists after the first has run, because the load callback
            // is what starts the channel query.
            _main.Next()();
            _main.Next()();
        }

        [Fact]
        public void AChannelIsAddedForACarrierWithAnAccountFromItsConfig_AndADeliveryWayOfTheSignedInMember_AndEditingItKeepsThem()
        {
            using (new StandIn())
                Assert.Null(SignIn.Run("seller-69", "pw"));
            var fields = _bll.GetLogistics(LogisticsCompanyEnum.RENLALOR).AuthorizationConfig;
            Assert.Equal(new[] { "CustomerId", "Token" }, fields.Select(f => f.Code));
            // main is saved first and becomes the company's default, which is why the load query
            // sends C1 even though the channel is later saved with spare.
            SaveAccount(fields, "main", "C1");
            SaveAccount(fields, "spare", "C2");
            var spare = _bll.Accounts.Single(a => a.Name == "spare");

            // The replies are listed in the order the two loads ask: channels then warehouses for
            // the new form, and the same pair again for the edit form.
            using (var server = LocalServer.InTurn(18116, Channels, Warehouses, Channels, Warehouses))
            {
                // The window sets the picked company and the form loads its settings and accounts; its callback shows
                // them and, as the carrier file names no channels, asks the carrier for them with the first account.
                var form = new AddChannelViewModel(null) { SelectCompany = LogisticsCompanyEnum.RENLALOR };
                Loaded();
                Assert.Equal("/channel/list", server.Requests[0].Path);
                Assert.Equal("C1", server.Requests[0].Form["customerId"]);
                var channel = form.Channels.Single();
                Assert.Equal("Parcel(Shenzhen)", channel.Title);

                // The channel and account combos, and the carrier file's channel setting filled in.
                form.SelectChannelCode = channel.Code;
                // The channel combo sets both the code and the channel object, and the account
                // combo picks spare by SeqId instead of the default used for loading.
                form.SelectChannel = channel;
                form.SelectAccountId = spare.SeqId;
                // PackRemark is a submit setting from the carrier file; its new value reaches the
                // saved channel only once SubmitConfig is rebuilt from GetProperties.
                var remark = (ConfigForValue)form.CompanyInfo.SubmitConfig.Single(c => c.Code == "PackRemark");
                remark.Value = "fragile";
                form.SubmitConfig = new ReadOnlyCollection<LogisticsConfig>(remark.GetProperties().ToList());
                Assert.Equal("", form.Error);
                // The Taobao delivery-way row offers the ways the member signed in with; with none picked the save refuses.
                var mapping = form.LogisticsMappings.Single();
                Assert.Equal("请选择对应Taobao平台的发货物流方式！", mapping.Error);
                mapping.SelectAliLogistics = mapping.MemberAliLogistics.Single(w => w.IsSystem && w.ServiceName == "CAINIAO_STANDARD");
                Assert.Equal("", mapping.Error);
                Assert.True(form.Save());
                var saved = _bll.LogisticsDatas.Single();
                Assert.Equal(new object[] { "CH1", "Parcel(Shenzhen)", spare.SeqId, (int)LogisticsCompanyEnum.RENLALOR },
                    new object[] { saved.LogisticsChannelId, saved.LogisticsChannelName, saved.LogisticsAccountId, saved.LogisticsCompany });
                Assert.Contains("fragile", saved.LogisticsConfiguration);

                // Opened on the saved record, the form reloads channels from the server, restores
                // the delivery way and SelectChannelCode, and the test picks SelectChannel again
                // from the reloaded list by that code.
                var edit = new AddChannelViewModel(saved) { SelectCompany = LogisticsCompanyEnum.RENLALOR };
                Loaded();
                Assert.Equal("CAINIAO_STANDARD", edit.LogisticsMappings.Single().SelectAliLogistics.ServiceName);
                edit.SelectChannel = edit.Channels.Single(c => c.Code == edit.SelectChannelCode);
                edit.CustomName = "US parcel";
                Assert.True(edit.Save());
            }
            // Still a single record after the edit, so Save updated the channel rather than adding
            // one, and kept spare as its account.
            var edited = _bll.LogisticsDatas.Single();
            Assert.Equal("US parcel", edited.Name);
            Assert.Equal(spare.SeqId, edited.LogisticsAccountId);
        }

        [Fact]
        public void ACarrierOnNueMensSystemIsListedByItsFile_AndItsChannelFormAsksItsHostForTheChannels()
        {
            // The company is listed with its enum name as title, and its file asks for two
            // authorization fields in this order.
            Assert.Contains(_bll.GetAllLogisticsCompany(), c => c.CompanyEnum == LogisticsCompanyEnum.振华 && c.Title == "振华");
            Assert.Equal(new[] { "CustomerId", "AccountToken" }, _bll.GetLogistics(LogisticsCompanyEnum.振华).AuthorizationConfig.Select(f => f.Code));
            _bll.SaveAccount(LogisticsCompanyEnum.振华, new LogisticsCompanyAccount
            {
                Name = "main",
                AccountInfo = JsonConvert.SerializeObject(new[] { new LogisticsConfig { Code = "CustomerId", Value = "C9" }, new LogisticsConfig { Code = "AccountToken", Value = "K9" } })
            });

            // The file names no channels, so the form asks the carrier (NueMen's system) for them: its timestamp, then EmsKindList.
            using (var server = LocalServer.InTurn(19500, "{\"ReturnValue\":1700000000}",
                "{\"ReturnValue\":2,\"List\":[{\"oName\":\"ZH1\",\"cName\":\"振华小包\"},{\"oName\":\"ZH2\",\"cName\":\"振华挂号\"}]}"))
            {
                // The form uses the one saved account, C9, for the query.
                var form = new AddChannelViewModel(null) { SelectCompany = LogisticsCompanyEnum.振华 };
                Loaded();
                // The request read here holds EmsKindList and the timestamp 1700000000 from the
                // first reply, so the channel query depends on the timestamp call made before it.
                var query = server.Received(2);
                Assert.Equal("/cgi-bin/EmsData.dll?DoApp", query.RawUrl);
                Assert.Contains("\"RequestName\":\"EmsKindList\",\"icID\":\"C9\",\"TimeStamp\":1700000000", query.Body);
                // Each channel takes its code from the reply's oName and its title from cName.
                Assert.Equal(new[] { "ZH1 振华小包", "ZH2 振华挂号" }, form.Channels.Select(c => c.Code + " " + c.Title));
            }
        }

        [Fact]
        public void SubmitSendsTheShopsOrdersWithTheChannelsAccount_KeepsTheCarriersRefusal_AndThePrintWindowListsTheOther()
        {
            // main, saved first, is the default, but the channel is bound to spare, so the create
            // requests must carry C2.
            _bll.SaveAccount(LogisticsCompanyEnum.RENLALOR, Account("main", "C1"));
            _bll.SaveAccount(LogisticsCompanyEnum.RENLALOR, Account("spare", "C2"));
            _bll.SaveOrUpdateLogisticsConfig(new JSON.GTA.API.Contract.Entity.LogisticsManager
            {
                Name = "US parcel", LogisticsCompany = (int)LogisticsCompanyEnum.RENLALOR, LogisticsChannelId = "CH1", LogisticsChannelName = "Parcel", IsEnable = true,
                LogisticsAccountId = _bll.Accounts.Single(a => a.Name == "spare").SeqId
            });
            // SubmitOrders turns the shop orders into the submit window's rows; every row is then
            // pointed at the only channel.
            var orders = LogisticsCentre.SubmitOrders(ShopOrdersOf("PO-69-1", "PO-69-2"));
            var window = new LogisticsSubmitViewModel(orders, ShopType.Choice, null, null, null);
            foreach (var order in window.Datas)
                order.LogisticsServiceId = window.LogisticsManagers.Single().SeqId;

            // The first create request gets a success reply with tracking TN1 and the second a
            // refusal with errorMsg bad address.
            using (var server = LocalServer.InTurn(18116,
                "{\"errorCode\":true,\"data\":[{\"TrackingNumber\":\"TN1\",\"FreightNumber\":\"F1\"}]}",
                "{\"errorCode\":false,\"errorMsg\":\"bad address\",\"data\":[]}"))
            {
                // One create request goes out per row, in row order, so the two replies land on
                // PO-69-1 and PO-69-2 respectively.
                window.BatchSubmit(window.Datas.ToArray());

                Assert.Equal("/order/create", server.Received(2).Path);
                Assert.Equal("C2", server.Requests[0].Query["customerId"]);
                Assert.Contains("PO-69-1", server.Requests[0].Body);
                Assert.Contains("CH1", server.Requests[0].Body);
            }
            Assert.Equal(WarehouseSubmitStatus.SubmitSuccess, orders[0].SubmitStatus);
            Assert.Equal("TN1", orders[0].Result.TrackingNo);
            Assert.Equal(WarehouseSubmitStatus.SubmitFailure, orders[1].SubmitStatus);
            // A refusal keeps the carrier's errorMsg behind a ServiceError: prefix, and the order
            // keeps no result.
            Assert.Equal("ServiceError:bad address", orders[1].Message);
            Assert.Null(orders[1].Result);

            // The print window lists the parcels kept from the submit; its print fetches each label through the parcel's
            // channel and account.
            LogisticsCentre.KeepSubmitted(orders);
            // Submitted is a shared static list; only this test's parcels are taken and removed
            // from it, so nothing from this test stays behind.
            var parcels = LogisticsCentre.Submitted.Where(p => p.PackageId.StartsWith("PO-69-")).ToList();
            LogisticsCentre.Submitted.RemoveAll(parcels.Contains);
            // MarkBLL keeps its instance in the private static _instance; the value is saved here
            // and put back in finally even if an assert fails.
            var instance = typeof(JSON.GTA.BLL.MarkBLL).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            var before = instance.GetValue(null);
            var saved = new List<PrintManagerModel>();
            try
            {
                instance.SetValue(null, null); // the account's marks as the account stand-in gives them
                using (new AccountStandIn.StandIn())
                {
                    var setting = new PrintSettingModel { SelectPrintType = PrintTypeEnum.生成PDF文件 };
                    var print = new PrintManagerViewModel(setting, parcels, marks => { });
                    Assert.Equal("TN1", print.Datas.Single().PrintNo);
                    while (print.IsWaiting) _main.Next()(); // the print's own callback ends its wait
                    // On the RENLALOR channel no label comes back, so the parcel ends as PrintFail
                    // with that carrier's message.
                    Assert.Equal(PrintStatusEnum.PrintFail, parcels[0].PrintStatus);
                    Assert.Equal("RENLALOR不支持此操作", parcels[0].Message);

                    // Through a GYYT channel (its file points at the local server), which gives the label, with 自动标记
                    // ticked: the parcel gets the account's mark 102 and is handed on to be saved.
                    _bll.SaveOrUpdateLogisticsConfig(new JSON.GTA.API.Contract.Entity.LogisticsManager { Name = "GYYT parcel", LogisticsCompany = (int)LogisticsCompanyEnum.GYYT, LogisticsChannelId = "G1", IsEnable = true });
                    // Repointing the parcel's LogisticsServiceId is what routes the second print
                    // through the GYYT channel.
                    parcels[0].LogisticsServiceId = _bll.LogisticsDatas.Single(c => c.Name == "GYYT parcel").SeqId;
                    // Two replies: first the label URL on the same local server, then the PDF
                    // bytes fetched from that URL.
                    using (LocalServer.InTurn(18116, "{\"status\":1,\"errormsg\":\"\",\"printurl\":\"http://127.0.0.1:18116/label.pdf\"}", "%PDF-1.4"))
                    {
                        // saved.AddRange is the hand-on callback, so after the wait saved holds
                        // the printed parcel with its mark.
                        print = new PrintManagerViewModel(new PrintSettingModel { SelectPrintType = PrintTypeEnum.生成PDF文件, IsAutoMark = true }, parcels, saved.AddRange);
                        while (print.IsWaiting) _main.Next()();
                    }
                }
            }
            finally
            {
                instance.SetValue(null, before);
            }
            Assert.Equal(PrintStatusEnum.PrintSuccess, parcels[0].PrintStatus);
            Assert.Equal(102, saved.Single().Marks.Single().SeqId);
        }

        [Fact]
        public void AccountsAreSavedAndReadBack_TheCompanysFirstOneIsItsDefault()
        {
            _bll.SaveAccount(LogisticsCompanyEnum.RENLALOR, Account("main", "C1"));
            _bll.SaveAccount(LogisticsCompanyEnum.RENLALOR, Account("spare", "C2"));

            // Refresh reloads from the data folder, so the asserts check what the two saves wrote
            // rather than an unsaved list.
            _bll.Refresh();
            var accounts = _bll.Accounts.ToList();
            Assert.Equal(new[] { "main", "spare" }, accounts.Select(a => a.Name));
            Assert.Equal(new[] { true, false }, accounts.Select(a => a.IsDefault));
            Assert.All(accounts, a => Assert.Equal(LogisticsCompanyEnum.RENLALOR, a.LogiscticsCompany));
            Assert.Equal("C2", JsonConvert.DeserializeObject<LogisticsConfig[]>(accounts[1].AccountInfo)[0].Value);

            // After the default is deleted, only spare is left in Accounts.
            Assert.True(_bll.DeleteAccount(accounts[0].SeqId));
            Assert.Equal(new[] { "spare" }, _bll.Accounts.Select(a => a.Name));
        }

        [Fact]
        public void ThePickingInvoiceIsAPdfOfTheOrdersLinesMergedBySku()
        {
            // The invoice window's print writes these bytes to its PDF file (the window itself is WPF).
            var lines = new List<PrintOrderProductInfo>
            {
                new PrintOrderProductInfo { Sku = "S1", ProductName = "茶杯 cup", Quantity = 2 },
                new PrintOrderProductInfo { Sku = "S2", ProductName = "Lid", Quantity = 4 },
                new PrintOrderProductInfo { Sku = "S1", ProductName = "茶杯 cup", Quantity = 1 }
            };

            // Merging by SKU adds the two S1 lines into one line of 2+1=3, and the total counts
            // every unit: 2+4+1=7.
            var pdf = new PdfHelper().CreateSumInvoice(Tuple.Create("不拆分", lines), SumMergeProductTypeEnum.按SKU, false);

            // Latin text is stored in the page content as strings in parentheses, so it can be
            // matched after an ASCII decode.
            var page = System.Text.Encoding.ASCII.GetString(new iTextSharp.text.pdf.PdfReader(pdf).GetPageContent(1));
            Assert.Contains("(S1)", page);
            // A name is written in the Chinese font, as the UTF-16 of its text.
            var latin1 = System.Text.Encoding.GetEncoding(28591);
            // Chinese-font text is stored as big-endian UTF-16 bytes; Latin-1 (code page 28591)
            // maps each byte to one char, so the encoded name and the page can be compared byte
            // for byte.
            Assert.Contains("(" + latin1.GetString(System.Text.Encoding.BigEndianUnicode.GetBytes("茶杯 cup")) + ")", latin1.GetString(new iTextSharp.text.pdf.PdfReader(pdf).GetPageContent(1)));
            Assert.Contains("(3)", page);
            Assert.Contains("(Total: 7)", page);
        }

        [Fact]
        public void TickingTheUpgradeOfAReverseOrderWithoutARiskRateInsuresItAndLeavesItsEstimate()
        {
            var order = new LogisticsOrderInfo(null, null, null, OrderMarkType.None) { IsTheReverse = true, Estimate = 3 };

            // No risk rate is set on this reverse order, and ticking the upgrade alone turns
            // insurance on without touching the estimate of 3.
            order.IsAgreeUpgradeReverseParcelInsure = true;

            Assert.True(order.IsInsure);
            Assert.Equal(3, order.Estimate);
        }

        [Fact]
        public void TheReceiptsWindowListsTheShopsOfTheParcels_AParcelWithoutAShopAddsNone()
        {
            Directory.CreateDirectory(_dir);
            // Two parcels in one bag: P1 with no CurrentShop and P2 in shop 7.
            File.WriteAllText(Path.Combine(_dir, "FourPXReceipts.json"),
                "[{\"BagCollectNo\":\"BAG1\",\"PackageRecords\":[{\"PackagerID\":\"P1\"},{\"PackagerID\":\"P2\",\"CurrentShop\":{\"ShopId\":7}}]}]");
            // The receipts store has its own DataFolder, separate from LogisticsBLL's; it is
            // pointed at this folder and reset to null in finally.
            JSON.GTA.DAL.FourPXBig.DataFolder = _dir;
            try
            {
                var window = new JSON.GTA.LogisticsNew._4PXCaiNiaoReceipt.ReceiptRecordManageViewModels();
                // The window posts one callback, which the test runs before reading CurrentShops.
                _main.Next()();

                // Only shop 7 is listed: P1 adds no entry, not even an empty one.
                Assert.Equal(new long[] { 7 }, window.CurrentShops.Select(s => s.ShopId));
            }
            finally
            {
                JSON.GTA.DAL.FourPXBig.DataFolder = null;
            }
        }
    }
}
