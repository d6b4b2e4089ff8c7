using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GTA.Collect.Model;
using GTA.Collect.SDK;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Entity.Warehouse;
using JSON.GTA.Excel;
using JSON.GTA.Utilities;
using NPOI.SS.UserModel;
using Xunit;

namespace Enterprise.Tests.JSONGTA
{
    public class ExportTests
    {
        private class Row
        {
            public string Name;
            public int Count;
        }

        [Fact]
        public void ExcelSheet_WritesHeaderAndOneRowPerItem()
        {
            var workbook = ExcelUtility.CreateWorkbook(".xlsx");
            var sheet = new ExcelSheet<Row>("Orders",
                new ExcelColumn<Row>(new ExportColumn(ExcelColumnType.String) { Title = "名称" }, r => r.Name),
                new ExcelColumn<Row>(new ExportColumn(ExcelColumnType.Int) { Title = "数量" }, r => r.Count));
            var pictures = new Dictionary<string, int>();

            sheet.Export(workbook, new[] { new Row { Name = "a", Count = 2 }, new Row { Name = "b", Count = 3 } }, ref pictures);

            var written = workbook.GetSheet("Orders");
            Assert.Equal("名称", written.GetRow(0).GetCell(0).StringCellValue);
            Assert.Equal("b", written.GetRow(2).GetCell(0).StringCellValue);
            Assert.Equal(3, (int)written.GetRow(2).GetCell(1).NumericCellValue);
            Assert.Throws<ArgumentNullException>(() => sheet.Export(workbook, new Row[0], ref pictures));
        }

        [Fact]
        public void CsvToDataTable_SplitsTabSeparatedRows()
        {
            var table = CSVHelper.ToDataTable("Title\tPrice\nshirt\t9.5");

            Assert.Equal(new[] { "Title", "Price" }, table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName.Trim()).ToArray());
            Assert.Contains(table.Rows.Cast<System.Data.DataRow>(), r => (string)r[0] == "shirt" && (string)r[1] == "9.5");
        }
    }

    public class HelperTests
    {
        [Fact]
        public void RegexVerify_ChecksLengthThenCharacterRules()
        {
            string message;
            Assert.True("abc".Verify(out message, "邮编", 1, 5, RegexKinds.IsNotChinese));
            Assert.False("".Verify(out message, "邮编", 1, 5));
            Assert.Equal("邮编不能为空", message);
            Assert.False("abcdef".Verify(out message, "邮编", 1, 5));
            Assert.Contains("已超过 1 个字符", message);
        }
    }

    public class ValidationTests
    {
        [Fact]
        public void StringValidation_ReportsLabelledLengthAndCharacterErrors()
        {
            var address = new Address { Country = "中国", Postcode = "123456" };

            Assert.Contains("国家简称", address["Country"]);
            Assert.Equal(string.Empty, address["Postcode"]);
            address.Country = "CN";
            Assert.Equal(string.Empty, address["Country"]);
        }
    }

    /// <summary>
    /// The jobs that talk to a server; one class, so their listeners on the test port never overlap.
    /// </summary>
    public class ServerClientTests
    {
        [Fact]
        public void RateConversion_LoadsLiveRatesAndUsesTheRatioOfYuanRates()
        {
            WebUtility.OptimalRoute();
            using (var server = new LocalServer(18015, "[{\"EnName\":\"USD\",\"CnName\":\"美元\",\"Rate\":700.0}]"))
            {
                var rates = RateHelper.Current;

                var request = server.Received();
                Assert.Equal("/api/Inventory/GetExchangeRate", request.Path);
                // Without saved rates the helper starts from its built-in table (GBP 878.91, USD 709.63).
                Assert.Equal(123.85, rates.GetRateConverPrice(100, "GBP", "USD"));
                Assert.Equal(100, rates.GetRateConverPrice(100, "XXX", "USD"));
                Assert.Equal(700m, rates.AllRates.Single(r => r.EnName == "USD").RealTimeCurrency);
            }
        }

        [Fact]
        public void Translate_PostsTheTextWithTokenAndReadsTheTranslation()
        {
            // The translate client MelroDexSDKApi builds on, pointed at the tranlateUrl setting as HwApiHelper.loginApi reads it.
            var api = new GTA.Alitranslate.SDK.TranslateApi(System.Configuration.ConfigurationManager.AppSettings["tranlateUrl"], "tok", "5");
            using (var server = new LocalServer(18015, "{\"Data\":{\"Translated\":\"hello\"}}"))
            {
                var response = api.Translate(new GTA.AliTranslate.SdkModel.TranslateRequest { SourceText = "你好", SourceLanguage = "zh", TargetLanguage = "en" });

                var request = server.Received();
                Assert.Equal("hello", response.Data.Translated);
                Assert.Equal("/api/NewTranslate/Translate", request.Path);
                Assert.Equal("tok", request.Headers["auth"]);
                Assert.Contains("\"SourceText\":\"你好\"", request.Body);
            }
            using (var server = new LocalServer(18015, "{\"error_response\":{\"code\":401,\"msg\":\"no token\"}}"))
            {
                Assert.Equal("no token", api.Translate(new GTA.AliTranslate.SdkModel.TranslateRequest()).error_response.msg);
            }
        }

        [Fact]
        public void CollectExists_SendsTokenAndReadsTheEnvelope()
        {
            using (var server = new LocalServer(18015, "{\"IsSuccess\":true,\"Data\":true}"))
            {
                var exists = new CollectClient("http://127.0.0.1:18015", "tok", "user").Exists(PlatFormType.Ali, "http://item/1");

                var request = server.Received();
                Assert.True(exists);
                Assert.Equal("/Collect/Exists", request.Path);
                Assert.Equal("tok", request.Headers["GtaToken"]);
            }
            using (var server = new LocalServer(18015, "{\"IsSuccess\":false,\"ErrorMessage\":\"denied\"}"))
            {
                var error = Assert.Throws<Exception>(() => new CollectClient("http://127.0.0.1:18015", "tok", "user").Exists(PlatFormType.Ali, "x"));
                Assert.Equal("denied", error.Message);
            }
        }
    }
}
