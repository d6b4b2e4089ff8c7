/*
 * Tests the logistics centre's stamp, channel rule, shipping-way mapping, sender address, freight
 * template and receipts export windows through their view models. Each test checks what the window
 * saves through LogisticsBLL or OrderLogisticsRuleBLL and how a reopened window reads it back. The
 * constructor points both BLLs at a fresh temp folder and saves one enabled channel, US parcel,
 * which the rule and mapping tests bind to. Dispose clears both folders, refreshes both BLLs and
 * deletes the directory. The address tests copy Regions.json into the folder and poll with Wait,
 * because the address window loads each region level off the calling thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JSON.GTA;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.Entity.Filter;
using JSON.GTA.Entity.FilterType;
using JSON.GTA.Entity.FourPXBig;
using JSON.GTA.Entity.LogisticsRule;
using JSON.GTA.LogisticsNew.BLL;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.LogisticsNew.Model.Print;
using JSON.GTA.LogisticsNew.ViewModel;
using JSON.GTA.LogisticsNew.Views;
using JSON.GTA.LogisticsNew._4PXCaiNiaoReceipt;
using NPOI.XSSF.UserModel;
using Xunit;
using LogisticsManager = JSON.GTA.API.Contract.Entity.LogisticsManager;

namespace Enterprise.Tests.LogisticsNew
{
    /// <summary>The logistics centre's other windows, through the view models and business calls each window makes.</summary>
    public class LogisticsCentreWindowsTests : IDisposable
    {
        /// <summary>
        /// A new folder for each test instance; it also receives the xlsx export and the copied
        /// Regions.json.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "logisticswindows-" + Guid.NewGuid().ToString("N"));
        private readonly LogisticsBLL _bll = LogisticsBLL.CreateInstance();
        /// <summary>
        /// Read back after saving, so it carries the SeqId that rules store.
        /// </summary>
        private readonly LogisticsManager _channel;

        public LogisticsCentreWindowsTests()
        {
            // Both BLLs share the one folder and are refreshed, so they reload from it empty
            // before the channel is saved.
            LogisticsBLL.DataFolder = OrderLogisticsRuleBLL.DataFolder = _dir;
            _bll.Refresh();
            OrderLogisticsRuleBLL.CreateInstances().Refresh();
            _bll.SaveOrUpdateLogisticsConfig(new LogisticsManager { Name = "US parcel", LogisticsCompany = 1, LogisticsChannelId = "CH1", IsEnable = true });
            _channel = _bll.LogisticsDatas.Single();
        }

        public void Dispose()
        {
            LogisticsBLL.DataFolder = OrderLogisticsRuleBLL.DataFolder = null;
            _bll.Refresh();
            OrderLogisticsRuleBLL.CreateInstances().Refresh();
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void AStampTemplateIsNamedFromItsTickedFieldsAndKept()
        {
            // A new stamp reports an Error until it has a name and SetLabel has run on its ticked
            // fields.
            var stamp = new ShippingLabelsViewModel(null);
            Assert.NotEmpty(stamp.Error);
            stamp.Name = "SKU stamp";
            stamp.SelectPrintFields.AddRange(new[] { PrintInfoEnum.ProSku, PrintInfoEnum.ProQuantity });
            // SetLabel builds the template from SelectPrintFields; the two ticked fields are the
            // ones a reopened window shows as selected, in the order ticked.
            stamp.SetLabel();
            Assert.Empty(stamp.Error);
            Assert.True(stamp.Save());

            Assert.Equal(new[] { "ProSku", "ProQuantity" },
                new ShippingLabelsViewModel(_bll.PrintStamps.Single()).FieldItems.Where(f => f.IsSelect).Select(f => f.Field.ToString()));
        }

        [Fact]
        public void AChannelRuleIsSavedWithItsChannelsAndCondition_AndReopensWithThem()
        {
            var rule = new LogisticsChannelRuleViewModel(null, ShopType.Wish, null);
            rule.RuleInfo.Name = "Europe";
            // Data is the rule's channel list; Save stores the channels' SeqIds as LogisticsIds.
            rule.Data = new[] { _channel };
            rule.ConditionField = FilterFieldType.CountryCode;
            // ConditionValues is comma-separated; SetCondition turns it into one filter item on
            // the chosen field, and a reopened rule joins the stored values back into GB,FR.
            rule.ConditionValues = "GB,FR";
            rule.SetCondition();
            Assert.True(rule.Save());

            var saved = OrderLogisticsRuleBLL.CreateInstances().ChannelRules.Single();
            Assert.Equal(new[] { _channel.SeqId }, saved.LogisticsIds);
            Assert.Equal(ShopType.Wish, saved.OrderFilter.ShopType);
            Assert.Equal(FilterFieldType.CountryCode, saved.OrderFilter.OrderFilterItems.Single().FilterField);
            var reopened = new LogisticsChannelRuleViewModel(saved, ShopType.Wish, null);
            Assert.Equal("GB,FR", reopened.ConditionValues);
            Assert.Equal(new[] { _channel }, reopened.Data.Cast<LogisticsManager>());
        }

        [Fact]
        public void EditingARulesConditionWithoutSavingLeavesTheListedRulesCondition()
        {
            var rule = new LogisticsChannelRuleViewModel(null, ShopType.Wish, null);
            rule.RuleInfo.Name = "Europe";
            rule.Data = new[] { _channel };
            rule.ConditionValues = "GB,FR";
            rule.SetCondition();
            Assert.True(rule.Save());
            var listed = OrderLogisticsRuleBLL.CreateInstances().ChannelRules.Single();

            // The edit window works on the listed rule, yet SetCondition with DE leaves the listed
            // rule's filter holding GB and FR.
            var edit = new LogisticsChannelRuleViewModel(listed, ShopType.Wish, null);
            edit.ConditionValues = "DE";
            edit.SetCondition();

            Assert.Equal(new[] { "GB", "FR" }, listed.OrderFilter.OrderFilterItems.Single().ToFilterTypeModel<ContainsTypeModel>().Datas);
        }

        [Fact]
        public void AMappedShippingWayIsKeptAsARuleOfItsChannel()
        {
            var way = new LogisticsMappingModel { ShopType = ShopType.Wish, SourceLogisticsCode = "EPacket", SourceLogisticsName = "EPacket", SelectedLogistics = _channel };
            // With IsSave set, Submit stores the mapping as a rule named channel(source way) that
            // filters on the source code EPacket.
            new MappingViewModel(new List<LogisticsMappingModel> { way }, ShopType.Wish) { IsSave = true }.Submit();

            var rule = OrderLogisticsRuleBLL.CreateInstances().ChannelRules.Single();
            Assert.Equal("US parcel(EPacket)", rule.Name);
            Assert.Equal(new[] { _channel.SeqId }, rule.LogisticsIds);
            Assert.Equal(new[] { "EPacket" }, rule.OrderFilter.OrderFilterItems.Single().ToFilterTypeModel<ContainsTypeModel>().Datas);
        }

        [Fact]
        public void AChinaSenderAddressPickedFromTheShippedRegionsIsRefusedWithoutItsStreet_ThenSavedAndReopenedWithItsPicks()
        {
            var window = AddressWindowPickedToShenzhen();
            window.SelectCounty = window.Countys.Single(c => c.NameCn == "南山区");
            var address = window.AddressInfo;
            address.Name = "Li Lei";
            address.Zip = "518057";
            address.Tel = "0755-26000000";
            // The window saves only an address whose Error is empty.
            Assert.Equal("Street不能为空", address.Error);
            address.Street = "科技园南区 1 号";
            Assert.Empty(address.Error);
            Assert.True(window.Save());

            // A reopened window restores its picks through the same background loading, so the
            // test waits for the last level, the district, to be set.
            var reopened = new AddressEditViewModel(_bll.AddressList.Single());
            Wait(() => reopened.SelectCounty != null);
            Assert.Equal(new[] { "CN", "广东省", "深圳市", "南山区", "科技园南区 1 号" }, new[] { reopened.SelectCountry.Code,
                reopened.SelectProvinces.NameCn, reopened.SelectCity.NameCn, reopened.SelectCounty.NameCn, reopened.AddressInfo.Street });
        }

        [Fact]
        public void AFreightTemplateOfTwoCountriesIsSavedAsTheMembersAndReopensEditable()
        {
            // Member 42 is signed in, and the saved template takes this member's id.
            JSON.GTA.AppContext.SetAccount(new MemberInfo { Id = 42, Account = "seller", Password = "pw" }, null, new OnlineShop[0]);
            var freight = new CustomFreightViewModel(null) { Name = "Europe" };
            foreach (var country in new[] { "GB", "FR" })
            {
                // Each line runs from weight 1 to 500, with a continuation step of 100 costing 8,
                // and has an empty Error, so the window accepts it.
                var line = new LogisticsFreightItemModel { CountryCode = country, StartWeight = 1, EndWeight = 500, ContinueWeight = 100, ContinueWeightFreight = 8 };
                Assert.Empty(line.Error);
                freight.FreightDatas.Add(line);
            }
            Assert.True(freight.Save());

            // The freight window opens a template of member 0 read-only.
            var reopened = new CustomFreightViewModel(_bll.Freights.Single());
            // A MemberId of 42 rather than 0 is why this template reopens editable.
            Assert.Equal(42, reopened.MemberId);
            Assert.Equal(new[] { "GB", "FR" }, reopened.FreightDatas.Select(l => l.CountryCode));
        }

        [Fact]
        public void AReceiptsXlsxExportHoldsItsBagNumberAboveItsParcels()
        {
            var file = Path.Combine(_dir, "bag.xlsx");
            var bag = new FourPXReceiptRecord { BagCollectNo = "BAG1", PackageRecords = new[] { new FourPXPackageRecord { PackagerID = "P1" }, new FourPXPackageRecord { PackagerID = "P2" } } };
            new ReceiptRecordManageViewModels().CreateExcel(file, bag);

            // The export puts the bag label and number in column B of rows 0 and 1; from row 3,
            // column A holds the parcel header and then one row per parcel, P1 and P2.
            var read = new XSSFWorkbook(file).GetSheetAt(0);
            Assert.Equal(new[] { "交接单号", bag.BagCollectNo }, Enumerable.Range(0, 2).Select(r => read.GetRow(r).GetCell(1).StringCellValue));
            Assert.Equal(new[] { "包裹号", "P1", "P2" }, Enumerable.Range(3, 3).Select(r => read.GetRow(r).GetCell(0).StringCellValue));
        }

        [Fact]
        public void ASenderAddressWithoutADistrictPickedIsSavedWithoutOne()
        {
            var window = AddressWindowPickedToShenzhen();
            var address = window.AddressInfo;
            address.Name = "Li Lei";
            address.Zip = "518057";
            address.Tel = "0755-26000000";
            address.Street = "科技园南区 1 号";
            Assert.Empty(address.Error);
            Assert.True(window.Save());

            // No district was picked, so County is saved as null while province and city are kept
            // by their names.
            var saved = _bll.AddressList.Single();
            Assert.Equal(new[] { "广东省", "深圳市", null }, new[] { saved.Province, saved.City, saved.County });
        }

        // The address window loads its regions, and each pick the next level's, in the background.
        private static void Wait(Func<bool> loaded) => Assert.True(System.Threading.SpinWait.SpinUntil(loaded, 30000));

        /// <summary>
        /// Copies the Regions.json shipped with the tests, then picks CN, 广东省 and 深圳市, waiting
        /// after each pick for the next level's list to load; the window comes back with districts
        /// loaded and none picked.
        /// </summary>
        private AddressEditViewModel AddressWindowPickedToShenzhen()
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Logistics", "Regions.json"), Path.Combine(_dir, "Regions.json"));
            var window = new AddressEditViewModel(null);
            Wait(() => window.Provinces != null);
            window.SelectCountry = window.Countrys.Single(c => c.Code == "CN");
            window.SelectProvinces = window.Provinces.Single(p => p.NameCn == "广东省");
            Wait(() => window.Citys != null);
            window.SelectCity = window.Citys.Single(c => c.NameCn == "深圳市");
            Wait(() => window.Countys != null);
            return window;
        }
    }
}
