using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garnevex.Logistics.Sdk.Enums;
using JSON.GTA;
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.LogisticsNew.BLL;
using JSON.GTA.LogisticsNew.Model;
using Newtonsoft.Json;
using Xunit;

namespace Enterprise.Tests.LogisticsNew
{
    public class LogisticsCentreTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "logisticscentre-" + Guid.NewGuid().ToString("N"));
        private readonly LogisticsBLL _bll = LogisticsBLL.CreateInstance();

        public LogisticsCentreTests()
        {
            // The carrier SDK reads its carrier list once a process; the SDK's tests write RENLALOR's, pointed at their local server.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(GarnevexLogisticsSdkLogistics.LogisticsServiceTests).TypeHandle);
            LogisticsBLL.DataFolder = _dir;
            _bll.Refresh();
        }

        public void Dispose()
        {
            LogisticsBLL.DataFolder = null;
            _bll.Refresh();
            Directory.Delete(_dir, true);
        }

        private static LogisticsCompanyAccount Account(string name, string customerId)
        {
            return new LogisticsCompanyAccount
            {
                Name = name,
                AccountInfo = JsonConvert.SerializeObject(new[] { new LogisticsConfig { Code = "CustomerId", Value = customerId }, new LogisticsConfig { Code = "Token", Value = "T1" } })
            };
        }

        private static LogisticsOrder2 Order(string number)
        {
            return new LogisticsOrder2
            {
                Number = number,
                CurrentShop = new OnlineShop { ShopIdentity = "shop1", ShopType = ShopType.Wish },
                Receiver = new Receiver { Name = "Ann", Country = new Country2 { Code = "US" }, City = "Austin", Street = "1 Main St", Postcode = "73301" },
                Products = new List<LogisticsProduct2> { new LogisticsProduct2 { OrderId = number, SkuCode = "S1", Title = "Cup", Quantity = 2, UnitPrice = 3, DeclareWeight = 0.1, TradeNameEn = "Cup" } },
                OldLogistics = new LogisticsResult2(null, "EPacket")
            };
        }

        [Fact]
        public void SubmitSendsTheShopsOrderThroughItsChannel_StoresTheTrackingNumber_AndKeepsTheCarriersRefusal()
        {
            Assert.True(_bll.SaveAccount(LogisticsCompanyEnum.RENLALOR, Account("main", "C1")));
            _bll.SaveOrUpdateLogisticsConfig(new JSON.GTA.API.Contract.Entity.LogisticsManager
            {
                Name = "US parcel", LogisticsCompany = (int)LogisticsCompanyEnum.RENLALOR, LogisticsChannelId = "CH1", LogisticsChannelName = "Parcel", IsEnable = true
            });
            var orders = LogisticsCentre.SubmitOrders(new[] { Order("1001"), Order("1002") });
            foreach (var order in orders)
                order.LogisticsServiceId = _bll.LogisticsDatas.Single().SeqId;

            using (var server = LocalServer.InTurn(18116,
                "{\"errorCode\":true,\"data\":[{\"TrackingNumber\":\"TN1\",\"FreightNumber\":\"F1\"}]}",
                "{\"errorCode\":false,\"errorMsg\":\"bad address\",\"data\":[]}"))
            {
                _bll.Submit(orders.ToArray());

                Assert.Equal("/order/create", server.Received(1).Path);
                Assert.Equal("C1", server.Requests[0].Query["customerId"]);
                Assert.Contains("1001", server.Requests[0].Body);
                Assert.Contains("CH1", server.Requests[0].Body);
            }
            Assert.Equal(WarehouseSubmitStatus.SubmitSuccess, orders[0].SubmitStatus);
            Assert.Equal("TN1", orders[0].Result.TrackingNo);
            Assert.Equal(WarehouseSubmitStatus.SubmitFailure, orders[1].SubmitStatus);
            Assert.Equal("ServiceError:bad address", orders[1].Message);
            Assert.Null(orders[1].Result);

            LogisticsCentre.KeepSubmitted(orders);
            var parcel = LogisticsCentre.Submitted.Single(p => p.PackageId == "1001");
            Assert.Equal("TN1", parcel.PrintNo);
            Assert.DoesNotContain(LogisticsCentre.Submitted, p => p.PackageId == "1002");
        }

        [Fact]
        public void AccountsAreSavedAndReadBack_TheCompanysFirstOneIsItsDefault()
        {
            _bll.SaveAccount(LogisticsCompanyEnum.RENLALOR, Account("main", "C1"));
            _bll.SaveAccount(LogisticsCompanyEnum.RENLALOR, Account("spare", "C2"));

            _bll.Refresh();
            var accounts = _bll.Accounts.ToList();
            Assert.Equal(new[] { "main", "spare" }, accounts.Select(a => a.Name));
            Assert.Equal(new[] { true, false }, accounts.Select(a => a.IsDefault));
            Assert.All(accounts, a => Assert.Equal(LogisticsCompanyEnum.RENLALOR, a.LogiscticsCompany));
            Assert.Equal("C2", JsonConvert.DeserializeObject<LogisticsConfig[]>(accounts[1].AccountInfo)[0].Value);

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

            var pdf = new PdfHelper().CreateSumInvoice(Tuple.Create("不拆分", lines), SumMergeProductTypeEnum.按SKU, false);

            var page = System.Text.Encoding.ASCII.GetString(new iTextSharp.text.pdf.PdfReader(pdf).GetPageContent(1));
            Assert.Contains("(S1)", page);
            // A name is written in the Chinese font, as the UTF-16 of its text.
            var latin1 = System.Text.Encoding.GetEncoding(28591);
            Assert.Contains("(" + latin1.GetString(System.Text.Encoding.BigEndianUnicode.GetBytes("茶杯 cup")) + ")", latin1.GetString(new iTextSharp.text.pdf.PdfReader(pdf).GetPageContent(1)));
            Assert.Contains("(3)", page);
            Assert.Contains("(Total: 7)", page);
        }
    }
}
