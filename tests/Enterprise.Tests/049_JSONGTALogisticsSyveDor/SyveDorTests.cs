/*
 * Tests the plug-in's waybill and tracking paths against a local dock service that serves its
 * replies in turn. The first reply in each exchange is the time value, so the payload being
 * checked is in the second received request. The static constructor leaves C9/K9 as the company's
 * one default account. The waybill test converts an order with ConverterToNiumenLDO, gives it a
 * channel and submits it through the logistics service. The tracking test builds the carrier by
 * reflection.
 */
using System;
using System.Collections.Generic;
using JSON.GTA;
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.SyveDor;
using JSON.LogisticsDock;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.SyveDor
{
    // The KuaYue front-end of the plug-in, its dock service at LogisticsDock:KuaYue (port 18049).
    public class SyveDorTests
    {
        /// <summary>
        /// Served as the first reply in each exchange. The requests the tests inspect are therefore
        /// read with Received(2).
        /// </summary>
        const string Time = "{\"ReturnValue\":1700000000123}";

        /// <summary>
        /// Every stored account for the company is deleted before saving, so C9 is the only default
        /// account whatever earlier runs left. The tracking test's icId depends on this.
        /// </summary>
        static SyveDorTests()
        {
            foreach (var old in LogisticsClientHelper.GetAccounts(LogisticsCompany.KuaYue))
                LogisticsClientHelper.DeleteAccount(old.SeqId);
            LogisticsClientHelper.SaveLogistiAccountClient(new LogisticsAccount { LogistCompany = (int)LogisticsCompany.KuaYue, AccountId = "C9", AccountPassword = "K9", IsDefault = true });
        }

        /// <summary>
        /// The carrier type is looked up by its full name in the assembly that holds
        /// LogisticsOrder2ExtensionMethod. The company is the single constructor argument.
        /// </summary>
        static ILogistics2 Carrier() =>
            (ILogistics2)Activator.CreateInstance(typeof(LogisticsOrder2ExtensionMethod).Assembly.GetType("JSON.GTA.Logistics.SyveDor.SyveDorLogistics"), LogisticsCompany.KuaYue);

        [Fact]
        public void WaybillRequest_FromAnOrder_CarriesReceiverAndGoods_AndReadsTheNumber()
        {
            var source = new LogisticsOrder2
            {
                Number = "SO-49",
                CurrentShop = new JSON.GTA.Entity.OnlineShop { ShopId = 4949 },
                Receiver = new Receiver { Name = "Ann \"A\"", Street1 = "1 Main St", City = "Moscow", Postcode = "101000", Mobile = "79001234567", Tel = "", Country = new Country2 { Code = "RU", NameEN = "Russia", NameCN = "俄罗斯" } },
                OldLogistics = new LogisticsResult2("", "Standard"),
                Products = new List<LogisticsProduct2> { new LogisticsProduct2 { TradeNameCn = "杯子", TradeNameEn = "cup", SkuCode = "SKU1", Quantity = 2, DeclareValue = 3, DeclareWeight = 0.2 } },
                AlreadyTaxedType = JSON.GTA.Entity.EUOrderType.None,
            };
            var order = source.ConverterToNiumenLDO(LogisticsCompany.KuaYue, "无分区");
            order.LogisticsWay = new LogisticsChannelLDO("俄罗斯专线", "RU01");
            // Replies in order: first the time value, then the submit answer, whose first ErrList
            // entry carries the waybill number.
            using (var server = LocalServer.InTurn(18049, Time, "{\"ReturnValue\":1,\"OK\":1,\"ErrList\":[{\"cNo\":\"KY001\"}]}"))
            {
                var result = LogisticsApi.CreateLogisticsService(LogisticsCompany.KuaYue, false).SubmitOrder(new LogisticsAccountLDO { Id = "C9", SecretKey = "K9" }, order);

                var body = JObject.Parse(server.Received(2).Body)["RecList"];
                // The double quotes in the receiver name are expected as spaces. Ann "A" becomes
                // Ann, two spaces, A and a trailing space.
                Assert.Equal("Ann  A ", (string)body["cDContact"]);
                Assert.Equal("Russia", (string)body["cDCountryEName"]);
                Assert.Equal("101000", (string)body["cDPostCode"]);
                Assert.Equal("79001234567", (string)body["cDTel"]);
                Assert.Equal("SO-49", (string)body["cNoteNo"]);
                Assert.Equal("RU01", (string)body["oName"]);
                // The expected unit is 包. The goods name joins the Chinese trade name and the SKU
                // with a space, giving 杯子 SKU1.
                Assert.Equal("包", (string)body["GoodsList"][0]["cUnit"]);
                Assert.Equal("杯子 SKU1", (string)body["GoodsList"][0]["cName"]);
                // The tracking number comes from cNo in the first ErrList entry.
                Assert.Equal("KY001", result.TrackNo);
            }
        }

        [Fact]
        public void AnOrderWithoutAMobile_IsBuiltWithTheTelephone()
        {
            var source = new LogisticsOrder2
            {
                Number = "SO-50",
                CurrentShop = new JSON.GTA.Entity.OnlineShop { ShopId = 4949 },
                Receiver = new Receiver { Name = "Ann", Street1 = "1 Main St", City = "Moscow", Postcode = "101000", Tel = "4951234567", Country = new Country2 { Code = "RU", NameEN = "Russia", NameCN = "俄罗斯" } },
                OldLogistics = new LogisticsResult2("", "Standard"),
                Products = new List<LogisticsProduct2> { new LogisticsProduct2 { TradeNameCn = "杯子", TradeNameEn = "cup", SkuCode = "SKU1", Quantity = 1, DeclareValue = 3, DeclareWeight = 0.2 } },
                AlreadyTaxedType = JSON.GTA.Entity.EUOrderType.None,
            };

            // The receiver has no Mobile, so the converted order is expected to take the Tel value
            // 4951234567 as its mobile.
            Assert.Equal("4951234567", source.ConverterToNiumenLDO(LogisticsCompany.KuaYue, "无分区").Mobile);
        }

        [Fact]
        public void QueryLogisticsInfo_AsksByPackageCodeWithTheDefaultAccount()
        {
            using (var server = LocalServer.InTurn(18049, Time, "{\"ReturnValue\":1,\"cNo\":\"KY002\"}"))
            {
                // The carrier is used directly here, and its account comes from the default saved
                // by the static constructor.
                var result = Carrier().QueryLogisticsInfo(new LogisticsPackage { PackageCode = "SO-49" }, ShopType.Lazada);

                var body = JObject.Parse(server.Received(2).Body);
                // The package code goes out as cNo and the default account id as icId. The reply's
                // cNo, KY002, becomes the tracking number.
                Assert.Equal("SO-49", (string)body["cNo"]);
                Assert.Equal("C9", (string)body["icId"]);
                Assert.Equal("KY002", result.TrackingNumber);
            }
        }
    }
}
