/*
 * Tests the logistics client built for SyveDor against a local listener. Most calls first fetch a
 * server timestamp, answered by the Time reply, and sign the real request with it, so those tests
 * script two replies in turn and inspect the second request. Sign recomputes the expected
 * signature as the lowercase hex MD5 of the account Id, that timestamp and SecretKey, here of
 * "C11700000000123K1". Listing label types is a single GET with no timestamp step, and the PDF
 * label test runs its own HttpListener.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using JSON.LogisticsDock;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.JSONLogisticsDock
{
    public class LogisticsDockTests
    {
        private const int Port = 18086;
        /// <summary>
        /// This is the timestamp reply; its value reappears as aTimeStamp and inside every expected
        /// signature.
        /// </summary>
        private const string Time = "{\"ReturnValue\":1700000000123}";
        private static readonly LogisticsAccountLDO Account = new LogisticsAccountLDO { Id = "C1", SecretKey = "K1" };

        /// <summary>
        /// A new client is created on each access.
        /// </summary>
        private static LogisticsApi Api => LogisticsApi.CreateLogisticsService(LogisticsCompanyLDO.SyveDor, false);

        private static string Sign()
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes("C11700000000123K1")).Select(b => b.ToString("x2")));
        }

        /// <summary>
        /// The two lines declare weights of 0.2 and 0.3, and the second line has no Distribution;
        /// the weight and goods-name asserts below depend on both facts.
        /// </summary>
        private static NiumenLogisticsOrderLDO Order() => new NiumenLogisticsOrderLDO
        {
            Number = "SO1",
            Contact = "Ann",
            Street1 = "1 Main St",
            CountryEn = "Russia",
            LogisticsWay = new LogisticsChannelLDO("俄罗斯专线", "RU01"),
            CPayDir = NiumenCPayDir.发件人月结,
            ProductList = new ObservableCollection<OrderProductLDO>
            {
                new OrderProductLDO { TradeNameCn = "杯子", Distribution = "SKU1", Quantity = 2, DeclareValue = 3m, DeclareWeight = 0.2m },
                new OrderProductLDO { TradeNameCn = "碗", Quantity = 1, DeclareValue = 4m, DeclareWeight = 0.3m }
            }
        };

        [Fact]
        public void SubmitOrder_SignsWithServerTimeAndReadsTheNumber()
        {
            using (var server = LocalServer.InTurn(Port, Time, "{\"ReturnValue\":1,\"OK\":1,\"ErrList\":[{\"cNo\":\"LP001\"}]}"))
            {
                var result = Api.SubmitOrder(Account, Order());
                // Received(2) is the order itself, because request 1 was the timestamp fetch.
                var request = server.Received(2);
                var body = JObject.Parse(request.Body);
                Assert.Equal("POST /cgi-bin/EmsData.dll?DoApp", request.Method + " " + request.RawUrl);
                Assert.Equal("application/json", request.Headers["Content-Type"]);
                Assert.Equal("PreInputSet", (string)body["aCmd"]);
                Assert.Equal("C1", (string)body["iCID"]);
                Assert.Equal(1700000000123L, (long)body["aTimeStamp"]);
                Assert.Equal(Sign(), (string)body["aMD5"]);
                Assert.Equal("RU01", (string)body["RecList"]["oName"]);
                // 0.5 is 0.2 plus 0.3, the declared weights summed without the first line's
                // quantity of 2.
                Assert.Equal(0.5m, (decimal)body["RecList"]["fWeight"]);
                Assert.Equal("EIO", (string)body["RecList"]["cPayDir"]);
                // Each goods name is TradeNameCn, a space, then Distribution, so the empty
                // Distribution leaves a trailing space.
                Assert.Equal(new[] { "杯子 SKU1", "碗 " }, body["RecList"]["GoodsList"].Select(g => (string)g["cName"]));
                // The tracking number comes from the cNo of the first ErrList entry.
                Assert.Equal("LP001", result.TrackNo);
            }
        }

        [Fact]
        public void SubmitOrder_ReportsTheServiceError()
        {
            using (var server = LocalServer.InTurn(Port, Time, "{\"ReturnValue\":-731,\"cMess\":\"sign\"}"))
            {
                // ReturnValue -731 becomes an Exception whose message is a fixed text followed by
                // the reply's cMess.
                var e = Assert.Throws<Exception>(() => Api.SubmitOrder(Account, Order()));
                Assert.Equal("MD5 错误，不匹配sign", e.Message);
            }
        }

        [Fact]
        public void GetChannels_ListsNameAndCode()
        {
            using (var server = LocalServer.InTurn(Port, Time, "{\"ReturnValue\":2,\"List\":[{\"cName\":\"俄罗斯专线\",\"oName\":\"RU01\"}]}"))
            {
                var channel = Api.GetChannels(Account).Single();
                var request = server.Received(2);
                var body = JObject.Parse(request.Body);
                Assert.Equal("EmsKindList", (string)body["cCmd"]);
                Assert.Equal(Sign(), (string)body["aMD5"]);
                Assert.Equal("俄罗斯专线|RU01", channel.Name + "|" + channel.Value);
            }
        }

        [Fact]
        public void QueryLogisticsInfo_ReturnsTheTrackingNumber()
        {
            using (var server = LocalServer.InTurn(Port, Time, "{\"ReturnValue\":1,\"cNo\":\"LP001\"}"))
            {
                var result = Api.QueryLogisticsInfo(Account, "SO1");
                var request = server.Received(2);
                var body = JObject.Parse(request.Body);
                Assert.Equal("QueryTrackNo", (string)body["cCmd"]);
                Assert.Equal("SO1", (string)body["cNo"]);
                Assert.Equal(Sign(), (string)body["aMD5"]);
                Assert.Equal("LP001", result.TrackNo);
            }
        }

        [Fact]
        public void Labels_ListFormatsAndReturnTheLabelLink()
        {
            // A single fixed reply is enough, because listing label types sends one GET and
            // fetches no timestamp.
            using (var server = new LocalServer(Port, "{\"ReturnValue\":1,\"RecList\":[{\"cName\":\"10x10\",\"iID\":\"7\"}]}"))
            {
                var type = Api.GetLabelType(Account).Single();
                var request = server.Received();
                // Only the start of the URL is checked, because the value of the r parameter
                // varies.
                Assert.StartsWith("GET /cgi-bin/GInfo.dll?ajxEmsQueryPDFLabel&r=", request.Method + " " + request.RawUrl);
                Assert.Equal("10x10|7", type.Name + "|" + type.Value);
            }
            using (var server = LocalServer.InTurn(Port, Time, "{\"ReturnValue\":1,\"cMess\":\"http://127.0.0.1/l.pdf\"}"))
            {
                var label = Api.PrintLabelByte(Account, new PrintParameterLDO { Label = "10x10" }, new List<string> { "LP001" }, LogisticsCompanyLDO.SyveDor);
                var request = server.Received(2);
                var body = JObject.Parse(request.Body);
                Assert.Equal("POST /cgi-bin/GInfo.dll?DoApi", request.Method + " " + request.RawUrl);
                Assert.Equal("sGetLabel", (string)body["cCmd"]);
                Assert.Equal("0", (string)body["aPrintVersion"]);
                Assert.Equal("LP001", (string)body["aNo"].Single());
                // The returned bytes are the UTF-8 text of cMess, which is the label link, not a
                // downloaded file.
                Assert.Equal("http://127.0.0.1/l.pdf", Encoding.UTF8.GetString(label));
            }
        }

        [Fact]
        public void VerifyAccount_SendsTheKeyAndAcceptsAPositiveAnswer()
        {
            // VerifyAccount makes three requests with the check last, so two timestamp replies are
            // queued before it.
            using (var server = LocalServer.InTurn(Port, Time, Time, "{\"ReturnValue\":1}"))
            {
                Assert.True(Api.VerifyAccount(Account));
                var request = server.Received(3);
                var body = JObject.Parse(request.Body);
                Assert.Equal("C1|K1", (string)body["iCID"] + "|" + (string)body["SKey"]);
            }
        }

        [Fact]
        public void PrintLabel_KeepsAPdfAnswerAsAFileAndReturnsItsPath()
        {
            // LocalServer adds a charset to every content type, so the PDF is served here as is.
            var pdf = new byte[] { 0x25, 0x50, 0x44, 0x46, 0x0A, 0xE2, 0xE3, 0xCF, 0xD3, 0x00, 0xFF };
            // A raw HttpListener serves these two replies so that each goes out with exactly the
            // content type set below.
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
                listener.Start();
                // The replies are served on a background task because the test thread stays inside
                // PrintLabel until both answers arrive.
                var answers = Task.Run(() =>
                {
                    // The JSON timestamp goes first, then the PDF bytes for the label request.
                    foreach (var (type, body) in new[] { ("application/json", Encoding.UTF8.GetBytes(Time)), ("application/pdf", pdf) })
                    {
                        var context = listener.GetContext();
                        context.Response.ContentType = type;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });
                var label = Api.PrintLabel(Account, new PrintParameterLDO { Label = "10x10" }, new List<string> { "LP001" });
                // Waiting on the task makes sure both replies were sent, and it rethrows any
                // failure that happened while serving them.
                answers.Wait();
                // The saved file must match the served bytes exactly; the test then deletes it.
                Assert.Equal(pdf, File.ReadAllBytes(label));
                File.Delete(label);
            }
        }
    }
}
