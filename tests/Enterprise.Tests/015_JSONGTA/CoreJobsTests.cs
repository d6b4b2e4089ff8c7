/*
 * Checks smaller library pieces in place: Excel export and import, tab-separated text parsing,
 * input checks, resource and description lookups, and the program's HTTP clients. The client tests
 * start a LocalServer on a fixed local port with a canned reply. They run the client call, then
 * examine the request the server recorded (its path, headers, query and body) and the value or
 * exception the client produced. Several tests change static program state (the signed-in account,
 * product token, current shop, settings files, cached rate helpers) and put it back in finally
 * blocks or reset it before use.
 */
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
        /// <summary>
        /// A minimal item type; each ExcelColumn reads one of its fields through a lambda.
        /// </summary>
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

            // Row 0 receives the titles and each item takes the next row, so the second item "b"
            // with count 3 lands in row 2. The pictures dictionary is passed by ref because Export
            // takes it that way; here it only has to exist.
            sheet.Export(workbook, new[] { new Row { Name = "a", Count = 2 }, new Row { Name = "b", Count = 3 } }, ref pictures);

            var written = workbook.GetSheet("Orders");
            Assert.Equal("名称", written.GetRow(0).GetCell(0).StringCellValue);
            Assert.Equal("b", written.GetRow(2).GetCell(0).StringCellValue);
            Assert.Equal(3, (int)written.GetRow(2).GetCell(1).NumericCellValue);
            // An empty item array is refused with ArgumentNullException and not treated as an
            // empty sheet.
            Assert.Throws<ArgumentNullException>(() => sheet.Export(workbook, new Row[0], ref pictures));
        }

        [Fact]
        public void CsvToDataTable_SplitsTabSeparatedRows()
        {
            var table = CSVHelper.ToDataTable("Title\tPrice\nshirt\t9.5");

            // Column names are trimmed before comparison, so this test only requires the tab split
            // into two columns and the "shirt"/"9.5" row.
            Assert.Equal(new[] { "Title", "Price" }, table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName.Trim()).ToArray());
            Assert.Contains(table.Rows.Cast<System.Data.DataRow>(), r => (string)r[0] == "shirt" && (string)r[1] == "9.5");
        }

        [Fact]
        public void CsvToDataTable_TakesTheHeaderLineAsColumnsOnly()
        {
            // With a trailing newline, the table must still hold exactly one data row. The header
            // line becomes column names only and is never a data row, and the empty text after the
            // last newline adds no row.
            var table = CSVHelper.ToDataTable("Title\tPrice\nshirt\t9.5\n");

            Assert.Equal(new[] { "Title", "Price" }, table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName).ToArray());
            Assert.Equal("shirt", (string)Assert.Single(table.Rows.Cast<System.Data.DataRow>())[0]);
        }

        [Fact]
        public void ImageSheetColumns_HeadTheLinkAndTheNameByWhatTheyHold()
        {
            var columns = ExportColumn.CreateItems(ImageExcelColumn.ImageLinking, ImageExcelColumn.ImageName);

            // Titles come back in the same order as the enum items passed in.
            Assert.Equal(new[] { "图片链接", "图片名称" }, columns.Select(c => c.Title).ToArray());
        }

        [Fact]
        public void ExcelImport_ReadsRowsAfterABlankRow()
        {
            // An HSSF (.xls) workbook with rows 0, 1 and 3 only. Row 2 is never created, so the
            // import must skip the missing row instead of stopping, and so return both "a" and
            // "b".
            var workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
            var sheet = workbook.CreateSheet("s");
            sheet.CreateRow(0).CreateCell(0).SetCellValue("名称");
            sheet.CreateRow(1).CreateCell(0).SetCellValue("a");
            sheet.CreateRow(3).CreateCell(0).SetCellValue("b");

            var table = new JSON.GTA.DataPacket.DataPacketInfo().GenerateDataFromExcel(workbook, new List<string> { "名称" });

            Assert.Equal(new[] { "a", "b" }, table.Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]).ToArray());
        }
    }

    public class HelperTests
    {
        [Fact]
        public void RegexVerify_ChecksLengthThenCharacterRules()
        {
            string message;
            // The arguments are a label, a minimum and maximum length, and character rules. "abc"
            // is three characters, within 1 to 5, and has no Chinese characters, so it passes.
            Assert.True("abc".Verify(out message, "邮编", 1, 5, RegexKinds.IsNotChinese));
            Assert.False("".Verify(out message, "邮编", 1, 5));
            Assert.Equal("邮编不能为空", message);
            // Six characters is over the maximum of 5. The empty string falls under the minimum of
            // 1 and gets the separate "cannot be empty" style message checked above, so length is
            // checked before any character rule.
            Assert.False("abcdef".Verify(out message, "邮编", 1, 5));
            Assert.Contains("已超过 1 个字符", message);
        }

        [Fact]
        public void ErrorMessageResources_AreFoundByName()
        {
            Assert.False(string.IsNullOrEmpty(JSON.GTA.Exceptions.ResourceHelper.CreateResourceHelperInstance().GetResourceStringByName("InvalidSite")));
        }

        [Fact]
        public void RegionalPricingImportAndExport_KeepTheirOwnLabels()
        {
            Assert.Equal("导入区域调价excel数据", JSON.GTA.DisplayHelper.GetDescription(JSON.GTA.GtaFunctions.AE_Product_ToLeadRegionalPricing));
            Assert.Equal("导出区域调价excel数据", JSON.GTA.DisplayHelper.GetDescription(JSON.GTA.GtaFunctions.AE_Product_ExportRegionalPricing));
        }

        [Fact]
        public void ShopIdentitySeedPath_CanBeWrittenInAFreshFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            try
            {
                // File.WriteAllText does not create folders. The write can only succeed, and the
                // file appear at Data/Guid.txt, if GetConfigPath has made the Data folder inside
                // the fresh directory.
                File.WriteAllText(JSON.GTA.AppUtility.GetConfigPath(folder), "seed");
                Assert.True(File.Exists(Path.Combine(folder, "Data", "Guid.txt")));
            }
            finally { if (Directory.Exists(folder)) Directory.Delete(folder, true); }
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
            // RateHelper and ExchangeRateHelper keep their instance and rates in private static
            // fields. Setting those fields to null and deleting both settings files makes
            // RateHelper.Current fetch from the server, as on a first run.
            WebUtility.OptimalRoute();
            // As at the program's start: no helper made yet (another test may have made one) and no saved rates.
            typeof(RateHelper).GetField("_current", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            typeof(RateHelper).Assembly.GetType("JSON.GTA.Utilities.ExchangeRateHelper").GetField("_exchangeRate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            File.Delete(JSON.GTA.AppUtility.GetSettingFileName(RateHelper.AllRateKey));
            File.Delete(JSON.GTA.AppUtility.GetSettingFileName(RateHelper.Key));
            using (var server = new LocalServer(18015, "[{\"EnName\":\"USD\",\"CnName\":\"美元\",\"Rate\":700.0}]"))
            {
                // Reading Current is what sends the request, so the server has its request only
                // after this line.
                var rates = RateHelper.Current;

                var request = server.Received();
                Assert.Equal("/api/Inventory/GetExchangeRate", request.Path);
                // Without saved rates the helper starts from its built-in table (GBP 878.91, USD 709.63).
                Assert.Equal(123.85, rates.GetRateConverPrice(100, "GBP", "USD"));
                // An unknown source currency returns the amount unchanged (100). The live USD rate
                // of 700 shows up only as RealTimeCurrency, not in the conversion above.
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
            // A second server replaces the first on the same port once the first has been
            // disposed. An error_response body is returned as data, not thrown.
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
                // The client sends the token in a GtaToken header and unwraps the IsSuccess/Data
                // envelope. When IsSuccess is false, it throws a plain Exception carrying
                // ErrorMessage.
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

        private static void SignIn()
        {
            // Member 7, account "seller" and password "pw" with no shops. The watermark tests
            // rebuild their expected sign from these values.
            JSON.GTA.AppContext.SetAccount(new JSON.GTA.API.Contract.MemberInfo { Id = 7, Account = "seller", Password = "pw" }, null, new JSON.GTA.Entity.OnlineShop[0]);
        }

        [Fact]
        public void CaptureUrl_KeepsTheAccountAndSignWholeOverHttps()
        {
            // The account and password contain &, = and spaces. ParseQueryString must decode them
            // back unchanged, so both must be escaped in the URL and not split into extra
            // parameters.
            JSON.GTA.AppContext.SetAccount(new JSON.GTA.API.Contract.MemberInfo { Id = 7, Account = "a&b c", Password = "p&w=1 x" }, null, new JSON.GTA.Entity.OnlineShop[0]);

            var url = new Uri(JSON.GTA.AppContext.CaptureUrl);
            var query = System.Web.HttpUtility.ParseQueryString(url.Query);
            Assert.Equal("https", url.Scheme);
            Assert.Equal("a&b c", query["account"]);
            Assert.Equal("p&w=1 x", query["sign"]);
        }

        [Fact]
        public void WatermarkDefault_SignsTheRequestWithTheAccountAndReadsTheSetting()
        {
            SignIn();
            using (var server = new LocalServer(18015, "{\"IsSuccess\":true,\"Data\":{\"AutoWatermark\":true,\"WatermarkTemplatesId\":12,\"WatermarkType\":\"marketing\",\"ShopId\":3,\"SKUWatermark\":true,\"MainFigureWatermark\":false,\"DescribeWatermark\":false,\"UpdateTime\":\"2024-05-01T08:00:00\"}}"))
            {
                var setting = new JSON.GTA.WatermarkTemplate.WatermarkTemplateApi().GetDefaultWatermarkSetting(3);

                var request = server.Received();
                Assert.Equal("GET", request.Method);
                Assert.Equal("/api/WatermarkTemplate/GetDefaultSetting", request.Path);
                Assert.Equal("3", request.Query["shopId"]);
                Assert.Equal("7", request.Headers["memberId"]);
                // The clientId is read back from the request, because the client supplies it
                // itself. The sign is the MD5 of memberId, account, clientId and password joined
                // in that order, written as uppercase hex with the dashes from BitConverter
                // removed.
                var expectedSign = BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes("7seller" + request.Headers["clientId"] + "pw"))).Replace("-", "");
                Assert.Equal(expectedSign, request.Headers["sign"]);
                Assert.Equal(12, setting.WatermarkTemplateId);
                Assert.Equal(JSON.GTA.WatermarkTemplate.WatermarkType.marketing, setting.WatermarkType);
            }
        }

        [Fact]
        public void WatermarkPicture_IsUploadedOnceToTheObjectStore_AndAMissingOneIsRefused()
        {
            SignIn();
            var picture = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            // A real 4×4 PNG is written so that the upload has an existing image file to read.
            using (var image = new System.Drawing.Bitmap(4, 4)) image.Save(picture, System.Drawing.Imaging.ImageFormat.Png);
            var setting = new JSON.GTA.Utilities.WatermarkSetting { TemplateName = "logo", IsDrawImage = true, DrawImageFile = picture };
            var api = new JSON.GTA.WatermarkTemplate.WatermarkTemplateApi();
            try
            {
                using (var server = new LocalServer(18015, "{\"IsSuccess\":true,\"Data\":true}"))
                {
                    Assert.True(api.AddWatermarkSettings(setting));
                    // The body's DrawImageFile carries the object-store key, not the local path.
                    // The key starts with "WatermarkTemplate/7/", member 7 from SignIn, and the
                    // file is expected under that key in the local OssPath folder.
                    var key = (string)Newtonsoft.Json.Linq.JObject.Parse(server.Received().Body)["DrawImageFile"];
                    // the default endpoint's store, bucket gta-img
                    var stored = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OssPath", "oss-cn-zhangjiakou.aliyuncs.com", "gta-img", key);
                    Assert.StartsWith("WatermarkTemplate/7/", key);
                    Assert.True(File.Exists(stored));

                    // The stored copy is overwritten with one byte before the second save. It is
                    // still that one byte afterwards, so a key that already exists is not uploaded
                    // again.
                    File.WriteAllBytes(stored, new byte[] { 1 });
                    Assert.True(api.AddWatermarkSettings(setting));
                    Assert.Equal(new byte[] { 1 }, File.ReadAllBytes(stored));
                }
                // A missing local picture must be refused with an Exception after the server has
                // been disposed.
                setting.DrawImageFile = picture + ".missing.png";
                Assert.Equal("水印图片不存在", Assert.Throws<Exception>(() => api.AddWatermarkSettings(setting)).Message);
            }
            finally { File.Delete(picture); }
        }

        [Fact]
        public void WatermarkDelete_ThrowsTheServersMessageOrItsOwnWhenRefused()
        {
            SignIn();
            var api = new JSON.GTA.WatermarkTemplate.WatermarkTemplateApi();
            var templates = new[] { new JSON.GTA.WatermarkTemplate.WatermarlTemplat { Id = 5, WatermarkType = JSON.GTA.WatermarkTemplate.WatermarkType.common } };
            // InTurn answers the two calls in order. The first reply has IsSuccess false, so its
            // ErrorMessage is thrown. The second has IsSuccess true but Data false, so the
            // client's own failure message is thrown.
            using (var server = LocalServer.InTurn(18015, "{\"IsSuccess\":false,\"ErrorMessage\":\"未登录\"}", "{\"IsSuccess\":true,\"Data\":false,\"ErrorMessage\":null}"))
            {
                Assert.Equal("未登录", Assert.Throws<Exception>(() => api.DeleteWatermarkSettings(templates)).Message);
                Assert.Equal("删除水印配置失败！", Assert.Throws<Exception>(() => api.DeleteWatermarkSettings(templates)).Message);

                var request = server.Received();
                Assert.Equal("/api/WatermarkTemplate/Delete1", request.Path);
                Assert.Contains("\"Id\":5", request.Body);
            }
        }

        [Fact]
        public void DrpValidateProduct_SignsTheBodyAndReportsRefusalAndExpiredToken()
        {
            // The DRP client reads its server from the settings file DRPAPI.txt (API base, then page base).
            var settings = Path.Combine(JSON.GTA.AppUtility.SettingsPath, "DRPAPI.txt");
            // The settings file has two lines, the API base and the page base, both pointing at
            // the local server. Only an access token is set, with no refresh token.
            File.WriteAllText(settings, "http://127.0.0.1:18015\r\nhttp://127.0.0.1:18015");
            JSON.GTA.AppContext.SetProductToken(new JSON.GTA.Entity.Distributor { Access_token = "tok" });
            try
            {
                // The handler answers 400 unless the body contains "p2", in which case it answers
                // 401, so each call sees a different status.
                using (var server = new LocalServer(18015, r => LocalServer.Json("{\"Success\":false,\"ErrorCode\":\"E1\",\"Message\":\"已下架\"}", r.Body.Contains("\"p2\"") ? 401 : 400)))
                {
                    var drp = new JSON.GTA.Distributor.FindProducts();
                    var refused = Assert.Throws<JSON.GTA.Distributor.DRPException>(() => drp.ValidateProduct("p1"));

                    var request = server.Received();
                    Assert.Equal("/api/v1/Product/ValidateProduct/YOUR_CLIENT_ID", request.Path);
                    // On the 400 reply, the server's Message and ErrorCode become the exception's
                    // Message and MessageCode.
                    Assert.Equal("已下架", refused.Message);
                    Assert.Equal("E1", refused.MessageCode);
                    var body = Newtonsoft.Json.Linq.JObject.Parse(request.Body);
                    var signature = (string)body["_aop_signature"];
                    // The signature is checked by removing _aop_signature and writing the rest as
                    // compact JSON. JObject keeps property order, so the text matches what the
                    // client signed. It then computes the HMAC-SHA1 of path plus body with the key
                    // string "YOUR_API_KEY" and formats it as uppercase hex.
                    body.Remove("_aop_signature");
                    var hmac = new System.Security.Cryptography.HMACSHA1(System.Text.Encoding.UTF8.GetBytes("YOUR_API_KEY"));
                    Assert.Equal(BitConverter.ToString(hmac.ComputeHash(System.Text.Encoding.UTF8.GetBytes(request.Path + body.ToString(Newtonsoft.Json.Formatting.None)))).Replace("-", ""), signature);
                    // A 401 without a refresh token ends in the expired-authorization error, without a retry.
                    Assert.Equal("401", Assert.Throws<JSON.GTA.Distributor.DRPException>(() => drp.ValidateProduct("p2")).MessageCode);
                    // Two requests in total, one per call, confirms the 401 call was not retried.
                    Assert.Equal(2, server.Requests.Count);
                }
            }
            finally
            {
                // The settings file, the product token and, in the next test, CurrentShop are
                // static program state. They are restored even when an assertion fails, so that
                // later tests do not see them.
                File.Delete(settings);
                JSON.GTA.AppContext.ClerProductToken();
            }
        }

        [Fact]
        public void DrpAddProduct_SendsTheTokenAsTokenAndTheDrpUserName()
        {
            var settings = Path.Combine(JSON.GTA.AppUtility.SettingsPath, "DRPAPI.txt");
            File.WriteAllText(settings, "http://127.0.0.1:18015\r\nhttp://127.0.0.1:18015");
            // This time a refresh token and DRPUserName are set, and CurrentShop is swapped for a
            // shop with id 15. The body must carry the token as access_token and the user name as
            // userName.
            JSON.GTA.AppContext.SetProductToken(new JSON.GTA.Entity.Distributor { Access_token = "tok", Refresh_token = "r", DRPUserName = "drp" });
            var shop = JSON.GTA.AppContext.CurrentShop;
            JSON.GTA.AppContext.CurrentShop = new JSON.GTA.Entity.OnlineShop { ShopId = 15, ShopIdentity = "s15" };
            try
            {
                using (var server = new LocalServer(18015, "{\"Success\":true}"))
                {
                    Assert.True(new JSON.GTA.Distributor.FindProducts().AddDistributorProduct(new JSON.GTA.Entity.DRPProductModel { ProductId = "p1" }));

                    var body = Newtonsoft.Json.Linq.JObject.Parse(server.Received().Body);
                    Assert.Equal("tok", (string)body["access_token"]);
                    Assert.Equal("drp", (string)body["userName"]);
                }
            }
            finally
            {
                File.Delete(settings);
                JSON.GTA.AppContext.ClerProductToken();
                JSON.GTA.AppContext.CurrentShop = shop;
            }
        }
    }
}
