/*
 * Exercises LogisticsService against local HTTP listeners, mostly one test per carrier. The static
 * constructor first rewrites the carrier JSON files under bin/Config so their service addresses
 * point at local ports. Each test then builds a service from a company code and account fields and
 * calls one of SubMit, LogisticsForecast, RefreshLogisticsNo, Print, GetLogisticsChannels or Auth.
 * It checks the request the carrier endpoint received and the result the service mapped from a
 * canned reply. Replies are queued or served in turn, so a single service can be driven through
 * both a success and a refusal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Garnevex.Logistics.Sdk;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Enums;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Xunit;

namespace Enterprise.Tests.GarnevexLogisticsSdkLogistics
{
    public class LogisticsServiceTests
    {
        /// <summary>
        /// Port 18116 serves the carriers rewritten to Host, including the SuDi submit and query
        /// addresses written below.
        /// </summary>
        private const string Host = "http://127.0.0.1:18116/";
        /// <summary>
        /// Port 18616 is shared by the carriers rewritten to SecondHost, the parcel web service
        /// among them.
        /// </summary>
        private const string SecondHost = "http://127.0.0.1:18616/";

        // The carrier list is loaded once per process, so every carrier file is written before the first service.
        static LogisticsServiceTests()
        {
            // The folder is created if it is missing, but each file in the loop is read before it
            // is written, so every listed file must already exist there.
            var dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin", "Config");
            Directory.CreateDirectory(dir);
            // The shipped files (their account fields and channel settings), pointed at the local servers.
            foreach (var (code, host, local) in new[] { ("RENLALOR", "http://renlalor.example/api/", Host), ("GYYT", "http://gyyt.example/", Host),
                ("WSYOverseas", "http://wsyoverseas.example/", Host), ("YiYuTong", "http://yiyutong.example/", SecondHost),
                ("Etg56", "http://sys.etg56.com:8880/", SecondHost), ("Bdt", "http://post.8dt.com/", SecondHost),
                ("振华", "http://振华.example/", "http://127.0.0.1:19500/"),
                ("JiaCheng", "http://jiacheng.example", "http://127.0.0.1:18771"),
                ("HualeiWMS", "http://hualeiwms.example/", "http://127.0.0.1:18772/"),
                ("ShunYouNew", "https://api.sypost.com/", "http://127.0.0.1:18826/"),
                ("STGJ", "https://gns.api.stosolution.com/", "http://127.0.0.1:18781/"),
                ("TLWL", "http://tlwl.example/", "http://127.0.0.1:18791/"),
                ("WishMail", "http://wishmail.example", "http://127.0.0.1:18801"),
                ("DMWL", "http://dmwl.example/", "http://127.0.0.1:18862/"),
                ("Kingexmis", "http://kingexmis.example/", "http://127.0.0.1:18863/"),
                ("Ruston", "http://ruston.example/", "http://127.0.0.1:18864/"),
                ("NORDANIX", "http://nordanix.example/", "http://127.0.0.1:18865/") })
                File.WriteAllText(Path.Combine(dir, code + ".json"), File.ReadAllText(Path.Combine(dir, code + ".json")).Replace(host, local));
            // SuDiJFK.json is written whole rather than rewritten: enabled, with no channels, and
            // with its query and submit addresses under Host.
            File.WriteAllText(Path.Combine(dir, "SuDiJFK.json"),
                "{\"Code\":\"SuDiJFK\",\"System\":\"SuDi\",\"IsEnabled\":true,\"Channels\":[],\"Service\":{\"QueryUri\":\"" + Host + "sudi/query\",\"SubmitUri\":\"" + Host + "sudi/submit\"}}");
        }

        /// <summary>
        /// The RENLALOR service built here carries CustomerId and Token, which reappear in the
        /// submit query as customerId and token.
        /// </summary>
        private static LogisticsService CreateService()
        {
            return new LogisticsService(new LogisticsAuthInfo
            {
                LogisticsCompany = LogisticsCompanyEnum.RENLALOR,
                AuthInfo = new List<ConfigInfo> { new ConfigInfo { Identity = "CustomerId", ConfigValue = "C1" }, new ConfigInfo { Identity = "Token", ConfigValue = "T1" } }
            });
        }

        /// <summary>
        /// Answers exactly one request on Host with the given text and pairs the service's result
        /// with a "METHOD pathAndQuery body" record of that request. Because GetContext is called
        /// once, a second request from the SDK would get no answer.
        /// </summary>
        private static IResponseSubResultPair Submit(string answer)
        {
            using (var listener = new HttpListener())
            {
                // The listener is started before SubMit runs, so the SDK's request finds a bound
                // port.
                listener.Prefixes.Add(Host);
                listener.Start();
                var seen = Task.Run(() =>
                {
                    var ctx = listener.GetContext();
                    var body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                    var text = ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + " " + body;
                    var bytes = Encoding.UTF8.GetBytes(answer);
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                    return text;
                });
                // One detail line with quantity, value and weight gives the carrier payload
                // something to carry; the test checks only the package number and channel text.
                var data = new RequestSubData
                {
                    ChannelCode = "CH1",
                    CompanyCode = LogisticsCompanyEnum.RENLALOR,
                    ConfigInfo = new List<ConfigInfo>(),
                    OrderInfo = new OrderInfo { PackageNumber = "P100", CountryCode = "US", Contact = "Ann", OrderDetails = new List<OrderDetailInfo> { new OrderDetailInfo { SkuCode = "S1", Quantity = 2, DeclareValue = 3m, DeclareWeight = 100m } } }
                };
                var result = CreateService().SubMit(data);
                // seen.Result blocks until the listener task has replied and recorded the request,
                // so the returned record is always complete.
                return new IResponseSubResultPair { Result = result, Request = seen.Result };
            }
        }

        /// <summary>
        /// Carries the mapped result together with the raw request text captured by Submit.
        /// </summary>
        private class IResponseSubResultPair
        {
            public Garnevex.Logistics.Sdk.Common.Common.IResponseSubResult Result;
            public string Request;
        }

        [Fact]
        public void SubmitSendsOrderAndReadsTrackingNumber()
        {
            // In this reply errorCode is a boolean, and true marks success.
            var pair = Submit("{\"errorCode\":true,\"data\":[{\"TrackingNumber\":\"TN1\",\"FreightNumber\":\"F1\"}]}");

            // The account fields go in the query string of the create call, and the order goes in
            // the body.
            Assert.StartsWith("POST /order/create?customerId=C1&token=T1 ", pair.Request);
            Assert.Contains("P100", pair.Request);
            Assert.Contains("CH1", pair.Request);
            Assert.True(pair.Result.IsSuccess);
            Assert.Equal("TN1", pair.Result.TrackingNo);
            // RefreshNo is set to the package number sent, P100, not to anything from the reply.
            Assert.Equal("P100", pair.Result.RefreshNo);
        }

        [Fact]
        public void SubmitReportsCarrierError()
        {
            var pair = Submit("{\"errorCode\":false,\"errorMsg\":\"bad address\",\"data\":[]}");

            Assert.False(pair.Result.IsSuccess);
            // The failure text is "ServiceError:" followed by the reply's errorMsg.
            Assert.Equal("ServiceError:bad address", pair.Result.ErrorMessages);
        }

        [Fact]
        public void CarrierOnSuDiSystemRefreshesTrackingNumber()
        {
            // One answer per request: a found order first, then an empty string. A third request
            // would make Dequeue throw on the empty queue.
            var answers = new Queue<string>(new[] { "{\"data\":{\"shipping_method_no\":\"TN9\",\"refrence_no\":\"R9\"}}", "" });
            // The answer is embedded in a SOAP envelope as the ServiceEntranceResult text, the
            // shape the SuDi provider reads.
            using (var server = new LocalServer(18116, r => (200, "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><ServiceEntranceResponse><ServiceEntranceResult>"
                + answers.Dequeue() + "</ServiceEntranceResult></ServiceEntranceResponse></s:Body></s:Envelope>")))
            {
                var service = new LogisticsService(new LogisticsAuthInfo
                {
                    LogisticsCompany = LogisticsCompanyEnum.SuDiJFK,
                    AuthInfo = new List<ConfigInfo> { new ConfigInfo { Identity = "AccountId", ConfigValue = "A1" }, new ConfigInfo { Identity = "AccountPwd", ConfigValue = "K1" } }
                });
                // The refresh number P7 is the value the test expects to find in the query body.
                var request = new RequestRefreshData { CompanyCode = LogisticsCompanyEnum.SuDiJFK, RefreshNo = "P7" };

                var found = service.RefreshLogisticsNo(request);
                var sent = server.Received();
                Assert.Equal("/sudi/query", sent.Path);
                // AccountId is sent as the appToken element.
                Assert.Contains("<appToken>A1</appToken>", sent.Body);
                Assert.Contains("P7", sent.Body);
                Assert.True(found.IsSuccess);
                Assert.Equal("TN9", found.TrackingNo);
                // RefreshNo is replaced by the reply's refrence_no, spelled as in the reply.
                Assert.Equal("R9", found.RefreshNo);

                // The second call gets an empty result and fails with the provider's fixed message
                // for empty data, rather than throwing.
                var empty = service.RefreshLogisticsNo(request);
                Assert.False(empty.IsSuccess);
                Assert.Equal("货代返回空数据", empty.ErrorMessages);
            }
        }

        [Fact]
        public void GyytSubmitSendsOrderListAndReadsBillId()
        {
            // Both replies have an outer status of 1; the second one's single order entry has
            // status 0 and an error message.
            var answers = new Queue<string>(new[]
            {
                "{\"status\":1,\"errormsg\":\"\",\"orderlist\":[{\"status\":1,\"errormsg\":\"\",\"billid\":\"B1\"}]}",
                "{\"status\":1,\"errormsg\":\"\",\"orderlist\":[{\"status\":0,\"errormsg\":\"no channel\"}]}"
            });
            using (var server = new LocalServer(18116, r => (200, answers.Dequeue())))
            {
                // CostomerCode is the account field name this provider looks up, spelled as it
                // stands.
                var service = new LogisticsService(new LogisticsAuthInfo
                {
                    LogisticsCompany = LogisticsCompanyEnum.GYYT,
                    AuthInfo = new List<ConfigInfo> { new ConfigInfo { Identity = "CostomerCode", ConfigValue = "C7" }, new ConfigInfo { Identity = "AccountToken", ConfigValue = "V7" } }
                });
                var data = new RequestSubData
                {
                    ChannelCode = "CH7",
                    CompanyCode = LogisticsCompanyEnum.GYYT,
                    OrderInfo = new OrderInfo { PackageNumber = "P7", CountryCode = "US", OrderDetails = new List<OrderDetailInfo> { new OrderDetailInfo { SkuCode = "S7", Quantity = 1 } } }
                };

                var result = service.SubMit(data);
                // The create call posts one JSON document: the method name, the customer code, and
                // an orderlist with the package number and the channel code.
                var sent = Newtonsoft.Json.Linq.JObject.Parse(server.Received().Body);
                Assert.Equal("/order/create", server.Requests[0].Path);
                Assert.Equal("createOrder", (string)sent["method"]);
                Assert.Equal("C7", (string)sent["customerCode"]);
                Assert.Equal("P7", (string)sent["orderlist"][0]["orderno"]);
                Assert.Equal("CH7", (string)sent["orderlist"][0]["channelcode"]);
                Assert.True(result.IsSuccess);
                // The order entry's billid becomes TrackingNo.
                Assert.Equal("B1", result.TrackingNo);

                var refused = service.SubMit(data);
                Assert.False(refused.IsSuccess);
                // The failed entry's errormsg is reported even though the outer status says
                // success, so the entry status decides the result.
                Assert.Equal("no channel", refused.ErrorMessages);
            }
        }

        [Fact]
        public void WsyOverseasSubmitSendsWarehouseOrder()
        {
            var answers = new Queue<string>(new[]
            {
                "{\"ask\":\"Success\",\"tracking_no\":\"W1\"}",
                "{\"ask\":\"Failure\",\"Error\":{\"errCode\":\"50\",\"errMessage\":\"no%20stock\"}}"
            });
            // The JSON reply is wrapped in a CDATA section inside a response element.
            using (var server = new LocalServer(18116, r => (200, "<response><![CDATA[" + answers.Dequeue() + "]]></response>")))
            {
                var service = new LogisticsService(new LogisticsAuthInfo
                {
                    LogisticsCompany = LogisticsCompanyEnum.WSYOverseas,
                    AuthInfo = new List<ConfigInfo> { new ConfigInfo { Identity = "appKey", ConfigValue = "K5" }, new ConfigInfo { Identity = "AccountToken", ConfigValue = "T5" } }
                });
                var data = new RequestSubData
                {
                    ChannelCode = "WH1&EXP",
                    CompanyCode = LogisticsCompanyEnum.WSYOverseas,
                    ConfigInfo = new List<ConfigInfo>(),
                    OrderInfo = new OrderInfo { PackageNumber = "P5", CountryCode = "DE", OrderDetails = new List<OrderDetailInfo> { new OrderDetailInfo { SkuCode = "S5", Quantity = 3 } } }
                };

                var result = service.SubMit(data);
                var body = server.Received().Body;
                Assert.Equal("/default/svc/web-service", server.Requests[0].Path);
                Assert.Contains("createOrder", body);
                Assert.Contains("\"warehouse_code\":\"WH1\"", body);
                Assert.Contains("\"shipping_method\":\"EXP\"", body);
                // Each detail line is sent as a product_sku and quantity pair.
                Assert.Contains("{\"product_sku\":\"S5\",\"quantity\":3}", body);
                Assert.True(result.IsSuccess);
                Assert.Equal("W1", result.TrackingNo);

                var refused = service.SubMit(data);
                Assert.False(refused.IsSuccess);
                Assert.Equal("50", refused.ErrorCode);
                // The error code is passed through as given, and the percent-encoded message is
                // decoded, so no%20stock is reported as "no stock".
                Assert.Equal("no stock", refused.ErrorMessages);
            }
        }

        [Fact]
        public void YiYuTongForecastSendsOrderWithItsTrackingNumber()
        {
            // The second reply fails at the top level and also carries a message on its single
            // return entry.
            var answers = new Queue<string>(new[]
            {
                "{\"statusCode\":\"success\",\"returnDatas\":[{\"statusCode\":\"success\",\"corpBillid\":\"Y1\",\"trackNumber\":\"LX1\"}]}",
                "{\"statusCode\":\"error\",\"message\":\"bad check\",\"returnDatas\":[{\"message\":\"no channel\"}]}"
            });
            using (var server = new LocalServer(18616, r => (200, answers.Dequeue())))
            {
                var service = new LogisticsService(new LogisticsAuthInfo
                {
                    LogisticsCompany = LogisticsCompanyEnum.YiYuTong,
                    AuthInfo = new List<ConfigInfo> { new ConfigInfo { Identity = "CustomerCode", ConfigValue = "C3" }, new ConfigInfo { Identity = "CheckCode", ConfigValue = "K3" } }
                });
                var data = new RequestSubData
                {
                    ChannelCode = "CH3",
                    CompanyCode = LogisticsCompanyEnum.YiYuTong,
                    ConfigInfo = new List<ConfigInfo>(),
                    OrderInfo = new OrderInfo { PackageNumber = "P3", TrackingNo = "LX1", CountryCode = "US", OrderDetails = new List<OrderDetailInfo> { new OrderDetailInfo { SkuCode = "S3", Quantity = 1 } } }
                };

                var result = service.LogisticsForecast(data);
                var sent = Newtonsoft.Json.Linq.JObject.Parse(server.Received().Body);
                Assert.Equal("/api/createOrder", server.Requests[0].Path);
                // The account's customer code goes inside a verify object, apart from the order
                // data.
                Assert.Equal("C3", (string)sent["verify"]["customerCode"]);
                // The forecast forwards the tracking number already on the order as trackNumber.
                Assert.Equal("LX1", (string)sent["OrderDatas"][0]["trackNumber"]);
                Assert.Equal("CH3", (string)sent["OrderDatas"][0]["channelCode"]);
                Assert.True(result.IsSuccess);
                Assert.Equal("LX1", result.TrackingNo);
                // corpBillid becomes RefreshNo, while TrackingNo is the trackNumber the reply
                // echoes.
                Assert.Equal("Y1", result.RefreshNo);

                var refused = service.LogisticsForecast(data);
                Assert.False(refused.IsSuccess);
                // The top-level message comes first, then each entry's message, each followed by a
                // semicolon.
                Assert.Equal("bad check;no channel;", refused.ErrorMessages);
            }
        }

        [Fact]
        public void TlwlLabelIsFetchedByTheIdTheSubmitReturns()
        {
            // InTurn serves these replies in request order: the submit reply, then the label
            // reply.
            using (var server = LocalServer.InTurn(18791,
                "{\"status\":\"success\",\"data\":[{\"success\":\"True\",\"waybillNum\":\"W4\",\"transferNum\":\"T4\",\"id\":\"904\"}]}",
                "{\"data\":\"JVBERg==\"}"))
            {
                var service = new LogisticsService(new LogisticsAuthInfo
                {
                    LogisticsCompany = LogisticsCompanyEnum.TLWL,
                    AuthInfo = new List<ConfigInfo> { new ConfigInfo { Identity = "AccountId", ConfigValue = "A4" }, new ConfigInfo { Identity = "AccountPwd", ConfigValue = "K4" } }
                });
                var submitted = service.SubMit(new RequestSubData
                {
                    ChannelCode = "CH4",
                    CompanyCode = LogisticsCompanyEnum.TLWL,
                    ConfigInfo = new List<ConfigInfo>(),
                    OrderInfo = new OrderInfo { PackageNumber = "P4", CountryCode = "US", SenderAddress = new AddressInfo(), OrderDetails = new List<OrderDetailInfo> { new OrderDetailInfo { SkuCode = "S4", Quantity = 1 } } }
                });
                Assert.True(submitted.IsSuccess);
                Assert.Equal("W4", submitted.TrackingNo);
                // waybillNum becomes TrackingNo and transferNum becomes RefreshNo.
                Assert.Equal("T4", submitted.RefreshNo);

                // Printing passes the PrintNo kept from the submit. The label request's body then
                // carries id 904, the submit reply's id.
                var label = service.Print(new RequestPrintData
                {
                    CompanyCode = LogisticsCompanyEnum.TLWL,
                    ConfigInfos = new List<ConfigInfo>(),
                    PrintDatas = new List<PrintModel> { new PrintModel { PrintNos = new List<string> { submitted.PrintNo } } }
                });
                Assert.Equal("/label", server.Received(2).Path);
                Assert.Equal("904", (string)Newtonsoft.Json.Linq.JObject.Parse(server.Requests[1].Body)["id"]);
                Assert.True(label.IsSuccess);
            }
        }

        /// <summary>
        /// Wraps a return fragment in a SOAP envelope whose body element is the operation name plus
        /// "Response", in the parcel service namespace.
        /// </summary>
        private static string ParcelAnswer(string operation, string returns) => "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><ns2:"
            + operation + "Response xmlns:ns2=\"http://service.parcel.webservice/\">" + returns + "</ns2:" + operation + "Response></soap:Body></soap:Envelope>";

        [Fact]
        public void Etg56SubmitAddsParcelThenReadsTrackingNumber()
        {
            // Three replies in order: the add succeeds, the lookup by reference returns a tracking
            // number, and then a second add fails with errorMsg P6.
            using (var server = LocalServer.InTurn(18616,
                ParcelAnswer("addParcelService", "<return><success>true</success><errorCode>0</errorCode></return>"),
                ParcelAnswer("forecastByRefNoService", "<return><success>true</success><errorCode>0</errorCode><trackingNo>EE1</trackingNo><refNo>R6</refNo></return>"),
                ParcelAnswer("addParcelService", "<return><success>false</success><errorCode>5</errorCode><errorMsg>P6</errorMsg></return>")))
            {
                var service = new LogisticsService(new LogisticsAuthInfo
                {
                    LogisticsCompany = LogisticsCompanyEnum.Etg56,
                    AuthInfo = new List<ConfigInfo> { new ConfigInfo { Identity = "CustomerId", ConfigValue = "U6" }, new ConfigInfo { Identity = "Password", ConfigValue = "W6" } }
                });
                var data = new RequestSubData
                {
                    ChannelCode = "CH6",
                    CompanyCode = LogisticsCompanyEnum.Etg56,
                    OrderInfo = new OrderInfo { PackageNumber = "P6", CountryCode = "US", OrderDetails = new List<OrderDetailInfo> { new OrderDetailInfo { SkuCode = "S6", TradeNameEn = "Cup", Quantity = 2, DeclareWeight = 250m } } }
                };

                // One SubMit makes two calls: it adds the parcel, then looks it up by reference to
                // get the tracking number.
                var result = service.SubMit(data);
                var add = server.Received(1).Body;
                var forecast = server.Received(2).Body;
                Assert.Equal("/wb_lc/cxf/ParcelOprWebService", server.Requests[0].Path);
                // The customer id and the password are the first two positional arguments of the
                // add call.
                Assert.Contains("<arg0>U6</arg0><arg1>W6</arg1><arg2>", add);
                Assert.Contains("<apmethod>CH6</apmethod>", add);
                // The item title is built as SKU, the English name in brackets, then * and the
                // quantity: "S6(Cup)*2".
                Assert.Contains("<apItemTitle>S6(Cup)*2</apItemTitle>", add);
                // DeclareWeight 250 is sent as 0.25, which is the value divided by 1000.
                Assert.Contains("<apweights>0.25</apweights>", add);
                Assert.Contains("forecastByRefNoService", forecast);
                // The lookup passes the package number as its third argument.
                Assert.Contains("<arg2>P6</arg2>", forecast);
                Assert.True(result.IsSuccess);
                Assert.Equal("EE1", result.TrackingNo);
                // refNo becomes PrintNo.
                Assert.Equal("R6", result.PrintNo);

                // The third reply refuses the add, so no lookup follows. The message is the
                // provider's fixed text, a colon and the reply's errorMsg.
                var refused = service.SubMit(data);
                Assert.False(refused.IsSuccess);
                Assert.Equal("客户参考号重复:P6", refused.ErrorMessages);
            }
        }

        [Fact]
        public void Etg56SubmitFailsWhenTheLookupAnswersNoParcel()
        {
            SubmitFailsWhenTheLookupAnswersNoParcel(LogisticsCompanyEnum.Etg56);
        }

        [Fact]
        public void BdtSubmitFailsWhenTheLookupAnswersNoParcel()
        {
            SubmitFailsWhenTheLookupAnswersNoParcel(LogisticsCompanyEnum.Bdt);
        }

        // Etg56 and Bdt share the parcel web service (SecondHost): the parcel is added, then its lookup answers nothing.
        private static void SubmitFailsWhenTheLookupAnswersNoParcel(LogisticsCompanyEnum company)
        {
            // The add succeeds, but the lookup's response element is empty.
            using (var server = LocalServer.InTurn(18616,
                ParcelAnswer("addParcelService", "<return><success>true</success><errorCode>0</errorCode></return>"),
                ParcelAnswer("forecastByRefNoService", "")))
            {
                var service = new LogisticsService(new LogisticsAuthInfo
                {
                    LogisticsCompany = company,
                    AuthInfo = new List<ConfigInfo> { new ConfigInfo { Identity = "CustomerId", ConfigValue = "U9" }, new ConfigInfo { Identity = "Password", ConfigValue = "W9" } }
                });
                var result = service.SubMit(new RequestSubData
                {
                    ChannelCode = "CH9",
                    CompanyCode = company,
                    OrderInfo = new OrderInfo { PackageNumber = "P9", CountryCode = "US", OrderDetails = new List<OrderDetailInfo> { new OrderDetailInfo { SkuCode = "S9", Quantity = 1 } } }
                });

                Assert.Contains("forecastByRefNoService", server.Received(2).Body);
                Assert.False(result.IsSuccess);
                // An empty lookup is reported as a failed result with the provider's fixed retry
                // message instead of an exception.
                Assert.Equal("请求异常,请重试或联系货代!", result.ErrorMessages);
            }
        }

        [Fact]
        public void BdtListsShipTypesAndRefusesUnknownAccount()
        {
            // The first channel query lists two ship types; the second returns an empty response.
            using (var server = LocalServer.InTurn(18616,
                ParcelAnswer("queryShipType", "<return><shipCode>E1</shipCode><shipName>Express</shipName></return><return><shipCode>P1</shipCode><shipName>Post</shipName></return>"),
                ParcelAnswer("queryShipType", "")))
            {
                var service = new LogisticsService(new LogisticsAuthInfo
                {
                    LogisticsCompany = LogisticsCompanyEnum.Bdt,
                    AuthInfo = new List<ConfigInfo> { new ConfigInfo { Identity = "CustomerId", ConfigValue = "U8" }, new ConfigInfo { Identity = "Password", ConfigValue = "W8" } }
                });

                var channels = service.GetLogisticsChannels();
                Assert.Equal("/wb_lc/cxf/ParcelOprWebService", server.Received().Path);
                Assert.Contains("queryShipType", server.Requests[0].Body);
                // The channel query authenticates with the same positional arguments as the parcel
                // calls.
                Assert.Contains("<arg0>U8</arg0><arg1>W8</arg1>", server.Requests[0].Body);
                // Each return element becomes a channel, with shipCode as Code and shipName as
                // Title, kept in reply order.
                Assert.Equal(new[] { "E1:Express", "P1:Post" }, channels.ConvertAll(c => c.Code + ":" + c.Title));

                // An empty channel answer makes GetLogisticsChannels throw a plain Exception with
                // a fixed message rather than return an empty list.
                Assert.Equal("用户名或者密码错误！", Assert.Throws<Exception>(() => service.GetLogisticsChannels()).Message);
            }
        }

        [Fact]
        public void JiaChengSubmitsOrderIntactAndReadsTrackingReply()
        {
            // The service query parameter picks the reply: "orders" gets the created-order answer,
            // and anything else gets a tracking lookup answer.
            using (var server = new LocalServer(18771, r => (200, r.Query["service"] == "orders"
                ? "{\"error\":\"\",\"data\":[{\"Label\":[{\"transfernumber\":\"J1\"}]},{\"jcexwaybillurl\":\"http://label/J1\"},{\"resultcode\":\"success\"}]}"
                : "{\"error\":\"\",\"displaydetail\":[{\"transfernumber\":\"J2\"}]}")))
            {
                var service = new LogisticsService(new LogisticsAuthInfo
                {
                    LogisticsCompany = LogisticsCompanyEnum.JiaCheng,
                    AuthInfo = new List<ConfigInfo> { new ConfigInfo { Identity = "AccountId", ConfigValue = "A8" }, new ConfigInfo { Identity = "AccountToken", ConfigValue = "K8" } }
                });
                var data = new RequestSubData
                {
                    ChannelCode = "CH8",
                    CompanyCode = LogisticsCompanyEnum.JiaCheng,
                    ConfigInfo = new List<ConfigInfo>(),
                    OrderInfo = new OrderInfo { PackageNumber = "P8", CountryCode = "US", Contact = "Ann", Address1 = "1 Main St", SenderAddress = new AddressInfo { Name = "Li" },
                        OrderDetails = new List<OrderDetailInfo> { new OrderDetailInfo { SkuCode = "S8", TradeNameEn = "Cup", Quantity = 1 } } }
                };

                var result = service.SubMit(data);
                // The order is sent in the data_body query parameter as UTF-8 JSON encoded in
                // Base64, which is decoded here before checking.
                var sent = Newtonsoft.Json.Linq.JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(server.Received().Query["data_body"])));
                Assert.Equal("/JcexJson/api/notify/sendmsg", server.Requests[0].Path);
                // The package number and contact must come through unchanged in the package and
                // recipient fields.
                Assert.Equal("P8", (string)sent["Data"]["packages"][0]["orderid"]);
                Assert.Equal("Ann", (string)sent["Data"]["packages"][0]["recipientinformation"][0]["recipientname"]);
                Assert.True(result.IsSuccess);
                // TrackingNo comes from the transfernumber of the first data element's Label list.
                Assert.Equal("J1", result.TrackingNo);

                var found = service.RefreshLogisticsNo(new RequestRefreshData { CompanyCode = LogisticsCompanyEnum.JiaCheng, RefreshNo = "R8" });
                // Refreshing uses service=track and reads transfernumber from displaydetail.
                Assert.Equal("track", server.Received(2).Query["service"]);
                Assert.True(found.IsSuccess);
                Assert.Equal("J2", found.TrackingNo);
            }
        }

        [Fact]
        public void HualeiWmsRefreshFindsTheSubmittedOrder()
        {
            // Both calls post JSON to the same address and are told apart by method. Only a lookup
            // whose first referenceNos entry is P9 finds a tracking number.
            using (var server = new LocalServer(18772, r =>
            {
                var sent = Newtonsoft.Json.Linq.JObject.Parse(r.Body);
                if ((string)sent["method"] == "createAuditOrder")
                    return (200, "{\"code\":\"200\",\"data\":{\"orderNo\":\"W9\",\"trackingNo\":\"\"}}");
                return (200, (string)sent["reqBody"]["referenceNos"][0] == "P9"
                    ? "{\"code\":\"200\",\"data\":[{\"success\":true,\"trackingNo\":\"TN9\"}]}"
                    : "{\"code\":\"200\",\"data\":[{\"success\":false,\"errorMessage\":\"no order\"}]}");
            }))
            {
                var service = new LogisticsService(new LogisticsAuthInfo
                {
                    LogisticsCompany = LogisticsCompanyEnum.HualeiWMS,
                    AuthInfo = new List<ConfigInfo> { new ConfigInfo { Identity = "partnercode", ConfigValue = "C9" }, new ConfigInfo { Identity = "token", ConfigValue = "T9" } }
                });
                var data = new RequestSubData
                {
                    ChannelCode = "WH9&EXP",
                    CompanyCode = LogisticsCompanyEnum.HualeiWMS,
                    ConfigInfo = new List<ConfigInfo>(),
                    OrderInfo = new OrderInfo { PackageNumber = "P9", CountryCode = "US", OrderDetails = new List<OrderDetailInfo> { new OrderDetailInfo { SkuCode = "S9", Quantity = 1 } } }
                };

                // The create reply has an empty trackingNo, so the submit succeeds without a
                // tracking number.
                var submitted = service.SubMit(data);
                Assert.True(submitted.IsSuccess);
                // The reply's orderNo becomes PrintNo.
                Assert.Equal("W9", submitted.PrintNo);

                // The refresh feeds back the submit's RefreshNo. Because the handler answers
                // success only for P9, a passing refresh shows that RefreshNo held the package
                // number.
                var found = service.RefreshLogisticsNo(new RequestRefreshData { CompanyCode = LogisticsCompanyEnum.HualeiWMS, RefreshNo = submitted.RefreshNo, ConfigInfo = new List<ConfigInfo>() });
                Assert.Equal("/api", server.Received(2).Path);
                Assert.True(found.IsSuccess);
                Assert.Equal("TN9", found.TrackingNo);
            }
        }

        [Fact]
        public void StgjRefreshAsksTheServiceForTheOrder()
        {
            // Every request gets the same found order.
            using (var server = new LocalServer(18781, r => (200, "{\"code\":\"0\",\"data\":[{\"transportNo\":\"ST1\"}]}")))
            {
                var service = new LogisticsService(new LogisticsAuthInfo
                {
                    LogisticsCompany = LogisticsCompanyEnum.STGJ,
                    AuthInfo = new List<ConfigInfo> { new ConfigInfo { Identity = "UserToken", ConfigValue = "U1" } }
                });

                var found = service.RefreshLogisticsNo(new RequestRefreshData { CompanyCode = LogisticsCompanyEnum.STGJ, RefreshNo = "O1" });

                // ErrorMessages is passed as the assertion message, so a failure shows the carrier
                // text.
                Assert.True(found.IsSuccess, found.ErrorMessages);
                Assert.Equal("ST1", found.TrackingNo);
                Assert.Equal("/findOrder", server.Received().Path);
                // The refresh number is posted as the only field, orderNo.
                Assert.Equal("{\"orderNo\":\"O1\"}", server.Requests[0].Body);
            }
        }

        [Fact]
        public void WishMailAuthReportsTheCarrierErrorSentWithAnErrorStatus()
        {
            // The carrier error arrives as XML with an HTTP 400 status.
            using (var server = new LocalServer(18801, r => (400, "<root><status>1009</status><error_message>code expired</error_message></root>")))
            {
                var service = new LogisticsService(new LogisticsAuthInfo
                {
                    LogisticsCompany = LogisticsCompanyEnum.WishMail,
                    AuthInfo = new List<ConfigInfo> { new ConfigInfo { Identity = "Code", ConfigValue = "A1" } }
                });

                // Auth throws even though the reply status is an error status, and the request
                // still reaches the access_token path.
                var error = Assert.Throws<Exception>(() => service.Auth());
                Assert.Equal("/api/v2/oauth/access_token", server.Received().Path);
                // The message combines the reply's status code with the provider's own text for
                // it, not the reply's error_message.
                Assert.Equal("错误代码：1009,错误信息：授权码已过期", error.Message);
            }
        }

        // In this class, so the carrier files above are written before the list is read, as the centre reads it.
        [Fact]
        public void EveryCarrierFileNamesAProviderTheServiceFinds()
        {
            // Reads every carrier file, including those rewritten and written by the static
            // constructor.
            var companies = CompanyInfoConfig.GetLogisticsList();
            // Collects the concrete, non-obsolete subclasses of LogisticsProviderBase that the
            // service could choose.
            var providers = typeof(LogisticsService).Assembly.GetTypes().Where(t => typeof(LogisticsProviderBase).IsAssignableFrom(t) && !t.IsAbstract && !t.IsDefined(typeof(ObsoleteAttribute), false));
            // The private _provider field is read by reflection to learn which provider a service
            // picked, so renaming that field breaks this test.
            var provider = typeof(LogisticsService).GetField("_provider", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var found = new HashSet<Type>();

            // Each JSON file in the folder must yield one company.
            Assert.Equal(Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin", "Config"), "*.json").Length, companies.Count);
            foreach (var company in companies)
            {
                // Each authorization entry becomes an account field: its Code is the Identity and
                // its Title the value; a null list counts as empty.
                var account = (company.AuthorizationConfig ?? new JsonConfigMap[0]).Select(m => new ConfigInfo { Identity = m.Code, ConfigValue = m.Title }).ToList();
                Assert.All(account, a => Assert.False(string.IsNullOrWhiteSpace(a.Identity)));
                // No entry in AllConfig may belong to the Authorization group.
                Assert.All(company.AllConfig ?? new JsonConfigMap[0], m => Assert.NotEqual(LpsConfigGroupEnum.Authorization, m.Group));
                // Building a service must succeed for every company code, and the provider type it
                // picks is recorded.
                found.Add(provider.GetValue(new LogisticsService(new LogisticsAuthInfo { LogisticsCompany = company.Code, AuthInfo = account })).GetType());
            }
            // every provider is reached through a carrier file
            Assert.Empty(providers.Where(t => !found.Contains(t)).Select(t => t.Name));
        }

        [Fact]
        public void ShopeePickupIsArrangedAtTheReturnedPickupAddressAndItsFirstTimeSlot()
        {
            // shipped turns true on the first request that is neither lookup, so the tracking
            // number is empty before shipping and TN5 after.
            var shipped = false;
            using (var server = new LocalServer(18088, r =>
            {
                if (r.Path == "/v2/Logistics/GetTrackingNumber")
                    return (200, "{\"Status\":true,\"Data\":{\"IsSuccess\":true,\"response\":{\"tracking_number\":\"" + (shipped ? "TN5" : "") + "\"}}}");
                // Pickup needs an address and a time slot. Address 11 is flagged only as a return
                // address, and address 12 is flagged as the pickup address with two slots.
                if (r.Path == "/v2/Logistics/GetShippingParameter")
                    return (200, "{\"Status\":true,\"Data\":{\"IsSuccess\":true,\"response\":{\"info_needed\":{\"pickup\":[\"address_id\",\"pickup_time_id\"]},\"pickup\":{\"address_list\":["
                        + "{\"address_id\":11,\"address_flag\":[\"return_address\"],\"time_slot_list\":[{\"pickup_time_id\":\"slot-0\"}]},"
                        + "{\"address_id\":12,\"address_flag\":[\"default_address\",\"pickup_address\"],\"time_slot_list\":[{\"date\":1700000000,\"pickup_time_id\":\"slot-1\"},{\"date\":1700086400,\"pickup_time_id\":\"slot-2\"}]}]}}}}");
                shipped = true;
                return (200, "{\"Status\":true,\"Data\":{\"IsSuccess\":true}}");
            }))
            {
                var service = new LogisticsService(new LogisticsAuthInfo { LogisticsCompany = LogisticsCompanyEnum.Shopee, AuthInfo = new List<ConfigInfo>() });

                var result = service.SubMit(new RequestSubData { ChannelCode = "CH1", CompanyCode = LogisticsCompanyEnum.Shopee, ConfigInfo = new List<ConfigInfo>(),
                    OrderInfo = new OrderInfo { OnlineOrderNo = "O5", Token = "T5", ShopIdentity = "S5" } });

                // Exactly one ShipOrder request is allowed, and its pickup part is checked.
                var pickup = Newtonsoft.Json.Linq.JObject.Parse(server.Requests.Single(r => r.Path == "/v2/Logistics/ShipOrder").Body)["pickup"];
                // The address flagged pickup_address is chosen, even though the return address
                // comes first in the list.
                Assert.Equal(12, (int)pickup["address_id"]);
                // The first slot of that address is taken.
                Assert.Equal("slot-1", (string)pickup["pickup_time_id"]);
                Assert.True(result.IsSuccess, result.ErrorMessages);
                // The tracking number is the one read after ShipOrder flipped the flag.
                Assert.Equal("TN5", result.TrackingNo);
            }
        }

        [Fact]
        public void TikTokPackageDetailTellsAFrozenPackageFromAnUnfrozenOne()
        {
            // The freeze status arrives as a number and is mapped to the enum on deserialization.
            var frozen = Newtonsoft.Json.JsonConvert.DeserializeObject<Garnevex.Logistics.Sdk.Logistics.TikTok.Response.GetPackagDetailRes>("{\"package_id\":\"P1\",\"package_freeze_status\":1}");
            var unfrozen = Newtonsoft.Json.JsonConvert.DeserializeObject<Garnevex.Logistics.Sdk.Logistics.TikTok.Response.GetPackagDetailRes>("{\"package_id\":\"P2\",\"package_freeze_status\":2}");

            Assert.Equal(Garnevex.Logistics.Sdk.Logistics.TikTok.Response.PackageFreezeStatusEnum.FREEZE, frozen.package_freeze_status);
            Assert.NotEqual(Garnevex.Logistics.Sdk.Logistics.TikTok.Response.PackageFreezeStatusEnum.UNFREEZE, frozen.package_freeze_status);
            Assert.Equal(Garnevex.Logistics.Sdk.Logistics.TikTok.Response.PackageFreezeStatusEnum.UNFREEZE, unfrozen.package_freeze_status);
        }

        [Fact]
        public void ShunYouNewRefreshFollowsTheOrderNumberSetting()
        {
            // Every request gets a result pairing order number SY1 with tracking number LX1.
            using (var server = new LocalServer(18826, r => (200, "{\"ack\":\"success\",\"data\":{\"resultList\":[{\"orderNo\":\"SY1\",\"trackingNumber\":\"LX1\"}]}}")))
            {
                var service = new LogisticsService(new LogisticsAuthInfo
                {
                    LogisticsCompany = LogisticsCompanyEnum.ShunYouNew,
                    AuthInfo = new List<ConfigInfo> { new ConfigInfo { Identity = "UserToken", ConfigValue = "U2" }, new ConfigInfo { Identity = "DeveloperToken", ConfigValue = "D2" } }
                });

                // With OrderNoType set to 2, the refresh calls the tracking-number endpoint and
                // takes trackingNumber from the result.
                var tracking = service.RefreshLogisticsNo(new RequestRefreshData { CompanyCode = LogisticsCompanyEnum.ShunYouNew, RefreshNo = "SY1",
                    ConfigInfo = new List<ConfigInfo> { new ConfigInfo { Identity = "OrderNoType", ConfigValue = "2" } } });
                Assert.Equal("/logistics/getPackagesTrackingNumber", server.Received().Path);
                Assert.True(tracking.IsSuccess);
                Assert.Equal("LX1", tracking.TrackingNo);
                Assert.Equal("SY1", tracking.RefreshNo);

                // Without that setting the tracking number is the order number SY1, not LX1.
                var carrierNo = service.RefreshLogisticsNo(new RequestRefreshData { CompanyCode = LogisticsCompanyEnum.ShunYouNew, RefreshNo = "SY1", ConfigInfo = new List<ConfigInfo>() });
                Assert.True(carrierNo.IsSuccess);
                Assert.Equal("SY1", carrierNo.TrackingNo);
            }
        }

        [Fact]
        public void CdekLabelIsAskedOfThePrintAddress()
        {
            // The print address returns a label URL template containing {0}; any other path gets
            // an XML error.
            using (var server = new LocalServer(18861, r => (200, r.Path == "/cdek/print"
                ? "{\"result\":\"1\",\"data\":{\"label_url_info\":{\"logistics_label\":\"http://label/{0}\"}}}"
                : "<response><Order Msg=\"no order\" /></response>")))
            {
                // The helper's static CompanyInfo is set directly, bypassing the carrier files,
                // and it stays set for the rest of the process.
                Garnevex.Logistics.Sdk.Logistics.CDEKSystem.CDEKSystemHelper.CompanyInfo = new LogisticsCompanyInfo
                {
                    Code = LogisticsCompanyEnum.CDEK_PL,
                    Service = new JsonCompanyService { SubmitUri = "http://127.0.0.1:18861/cdek/submit", PrintUri = "http://127.0.0.1:18861/cdek/print" }
                };
                var auth = new LogisticsAuthInfo
                {
                    LogisticsCompany = LogisticsCompanyEnum.CDEK_PL,
                    AuthInfo = new List<ConfigInfo> { new ConfigInfo { Identity = "Account", ConfigValue = "A2" }, new ConfigInfo { Identity = "SecureKey", ConfigValue = "K2" } }
                };

                var label = Garnevex.Logistics.Sdk.Logistics.CDEKSystem.CDEKSystemHelper.GetPrintResult(auth, new RequestPrintData
                {
                    CompanyCode = LogisticsCompanyEnum.CDEK_PL,
                    PrintDatas = new List<PrintModel> { new PrintModel { PrintNos = new List<string> { "D2" } } }
                });

                Assert.Equal("/cdek/print", server.Received().Path);
                // The print number is sent as a DispatchNumber attribute in the xml_request form
                // field.
                Assert.Contains("DispatchNumber=\"D2\"", server.Requests[0].Form["xml_request"]);
                Assert.True(label.IsSuccess);
                // The print number replaces {0} in the returned label template.
                Assert.Equal("http://label/D2", label.Url);
            }
        }

        [Fact]
        public void DmwlSubmitDeclaresEachItemsOriginCountry()
        {
            using (var server = new LocalServer(18862, r => (200, "{\"success\":true,\"data\":{\"trackingNo\":\"DM1\",\"shipmentId\":\"SH1\"}}")))
            {
                var service = new LogisticsService(new LogisticsAuthInfo
                {
                    LogisticsCompany = LogisticsCompanyEnum.DMWL,
                    AuthInfo = new List<ConfigInfo> { new ConfigInfo { Identity = "appKey", ConfigValue = "K1" }, new ConfigInfo { Identity = "appSecret", ConfigValue = "S1" } }
                });

                var result = service.SubMit(new RequestSubData
                {
                    ChannelCode = "CH1",
                    CompanyCode = LogisticsCompanyEnum.DMWL,
                    ConfigInfo = new List<ConfigInfo>(),
                    OrderInfo = new OrderInfo { PackageNumber = "P1", CountryCode = "US", OrderDetails = new List<OrderDetailInfo> { new OrderDetailInfo { SkuCode = "S1", Quantity = 1, Origin = "CN", ImageUrl = "http://img/S1.jpg" } } }
                });

                var sent = Newtonsoft.Json.Linq.JObject.Parse(server.Received().Body);
                // Each item's Origin is sent as its originCountry.
                Assert.Equal("CN", (string)sent["skuItems"][0]["originCountry"]);
                Assert.True(result.IsSuccess);
                Assert.Equal("DM1", result.TrackingNo);
            }
        }

        [Fact]
        public void EcshipperOrderCarriesTheAccountsCustomerId()
        {
            // GetPostData builds the order XML with no network call; the second argument is the
            // customer id written into the order.
            var xml = Garnevex.Logistics.Sdk.Logistics.Ecshipper.EcshipperHelper.GetPostData(new RequestSubData
            {
                ChannelCode = "CH1",
                CompanyCode = LogisticsCompanyEnum.Ecshipper,
                ConfigInfo = new List<ConfigInfo>(),
                OrderInfo = new OrderInfo { PackageNumber = "P1", CountryCode = "US", OrderDetails = new List<OrderDetailInfo> { new OrderDetailInfo { SkuCode = "S1", Quantity = 1 } } }
            }, "C5");

            // The customer id appears as SellerAccountName.
            Assert.Contains("<SellerAccountName>C5</SellerAccountName>", xml);
            Assert.Contains("<OrderId>P1</OrderId>", xml);
        }

        [Fact]
        public void KingexmisSubmitSendsTheSendersCountryAsDeparture()
        {
            using (var server = new LocalServer(18863, r => (200, "{\"msg\":\"OK\",\"result\":\"KX1\"}")))
            {
                var service = new LogisticsService(new LogisticsAuthInfo
                {
                    LogisticsCompany = LogisticsCompanyEnum.Kingexmis,
                    AuthInfo = new List<ConfigInfo> { new ConfigInfo { Identity = "UserName", ConfigValue = "U1" }, new ConfigInfo { Identity = "AccountToken", ConfigValue = "T1" } }
                });

                var result = service.SubMit(new RequestSubData
                {
                    ChannelCode = "CH1",
                    CompanyCode = LogisticsCompanyEnum.Kingexmis,
                    ConfigInfo = new List<ConfigInfo>(),
                    OrderInfo = new OrderInfo { PackageNumber = "P1", CountryCode = "US", SenderAddress = new AddressInfo { CountryCode = "CN" },
                        OrderDetails = new List<OrderDetailInfo> { new OrderDetailInfo { SkuCode = "S1", Quantity = 1 } } }
                });

                var body = server.Received().Body;
                // Everything after ReqBody= is parsed as JSON, so that value has to be last in the
                // body and unencoded.
                var sent = Newtonsoft.Json.Linq.JObject.Parse(body.Substring(body.IndexOf("ReqBody=") + "ReqBody=".Length));
                Assert.Equal("/order/create", server.Requests[0].Path);
                // The sender's country is sent as Departure and the order's country as
                // Destination.
                Assert.Equal("CN", (string)sent["Departure"]);
                Assert.Equal("US", (string)sent["Destination"]);
                Assert.True(result.IsSuccess);
                Assert.Equal("KX1", result.TrackingNo);
            }
        }

        [Fact]
        public void RustonSubmitSendsTheConsigneesProvince()
        {
            using (var server = new LocalServer(18864, r => (200, "<response><ack>Success</ack><trackingNumber>RU1</trackingNumber><referenceNumber>P1</referenceNumber></response>")))
            {
                var service = new LogisticsService(new LogisticsAuthInfo
                {
                    LogisticsCompany = LogisticsCompanyEnum.Ruston,
                    AuthInfo = new List<ConfigInfo> { new ConfigInfo { Identity = "AccountToken", ConfigValue = "T1" } }
                });

                var result = service.SubMit(new RequestSubData
                {
                    ChannelCode = "CH1",
                    CompanyCode = LogisticsCompanyEnum.Ruston,
                    ConfigInfo = new List<ConfigInfo>(),
                    OrderInfo = new OrderInfo { PackageNumber = "P1", CountryCode = "RU", City = "Kazan", Province = "Tatarstan", SenderAddress = new AddressInfo { Province = "Guangdong", City = "Shenzhen" },
                        OrderDetails = new List<OrderDetailInfo> { new OrderDetailInfo { SkuCode = "S1", Quantity = 1 } } }
                });

                var body = server.Received().Body;
                Assert.Equal("/order/create", server.Requests[0].Path);
                // The consignee's province and the sender's province are both sent, each in its
                // own element.
                Assert.Contains("<stateOrProvince>Tatarstan</stateOrProvince>", body);
                Assert.Contains("<shipperStateOrProvince>Guangdong</shipperStateOrProvince>", body);
                Assert.True(result.IsSuccess);
                Assert.Equal("RU1", result.TrackingNo);
            }
        }

        [Fact]
        public void SuDiJfkSubmitPostsEachFormValueAsItIs()
        {
            using (var server = new LocalServer(18116, r => (200, "{\"success\":\"1\",\"data\":{\"shipping_method_no\":\"TN8\",\"refrence_no\":\"R8\"}}")))
            {
                var service = new LogisticsService(new LogisticsAuthInfo
                {
                    LogisticsCompany = LogisticsCompanyEnum.SuDiJFK,
                    AuthInfo = new List<ConfigInfo> { new ConfigInfo { Identity = "AccountId", ConfigValue = "A1" }, new ConfigInfo { Identity = "AccountPwd", ConfigValue = "K+1%25" } }
                });

                var result = service.SubMit(new RequestSubData
                {
                    ChannelCode = "CH1",
                    CompanyCode = LogisticsCompanyEnum.SuDiJFK,
                    ConfigInfo = new List<ConfigInfo>(),
                    OrderInfo = new OrderInfo { PackageNumber = "P8", CountryCode = "US", Contact = "Ann", Phone = "+8613800000000", Address1 = "5% Rd & Co", SenderAddress = new AddressInfo { Name = "Li" },
                        OrderDetails = new List<OrderDetailInfo> { new OrderDetailInfo { SkuCode = "S1", Quantity = 1 } } }
                });

                var form = server.Received().Form;
                Assert.Equal("/sudi/submit", server.Requests[0].Path);
                Assert.Equal("A1", form["appToken"]);
                // The decoded form value must equal the account value character for character.
                Assert.Equal("K+1%25", form["appKey"]);
                // The order travels as JSON in the paramsJson form field.
                var receiver = Newtonsoft.Json.Linq.JObject.Parse(form["paramsJson"])["receiver"];
                Assert.Equal("+8613800000000", (string)receiver["mobile"]);
                // The expected street keeps the % and & of Address1 and ends with a trailing
                // space.
                Assert.Equal("5% Rd & Co ", (string)receiver["street"]);
                Assert.True(result.IsSuccess, result.ErrorMessages);
                Assert.Equal("TN8", result.TrackingNo);
            }
        }

        [Fact]
        public void SuDiRefreshReportsAFailedOrUnreadableReplyAsAFailure()
        {
            // The first reply is a SOAP-wrapped failure with a Chinese and an English message; the
            // second is not SOAP at all.
            var answers = new Queue<string>(new[] { "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><ServiceEntranceResponse><ServiceEntranceResult>"
                + "{\"success\":\"0\",\"cnmessage\":\"订单不存在\",\"enmessage\":\"no such order\",\"data\":{\"shipping_method_no\":\"\",\"refrence_no\":\"\"}}"
                + "</ServiceEntranceResult></ServiceEntranceResponse></s:Body></s:Envelope>", "Service Unavailable" });
            using (var server = new LocalServer(18116, r => (200, answers.Dequeue())))
            {
                var service = new LogisticsService(new LogisticsAuthInfo
                {
                    LogisticsCompany = LogisticsCompanyEnum.SuDiJFK,
                    AuthInfo = new List<ConfigInfo> { new ConfigInfo { Identity = "AccountId", ConfigValue = "A1" }, new ConfigInfo { Identity = "AccountPwd", ConfigValue = "K1" } }
                });
                var request = new RequestRefreshData { CompanyCode = LogisticsCompanyEnum.SuDiJFK, RefreshNo = "P9" };

                var failed = service.RefreshLogisticsNo(request);
                Assert.False(failed.IsSuccess);
                // The Chinese and English messages are joined with a slash.
                Assert.Equal("订单不存在/no such order", failed.ErrorMessages);

                var unreadable = service.RefreshLogisticsNo(request);
                // An unreadable reply also comes back as a failed result instead of an exception.
                Assert.False(unreadable.IsSuccess);
            }
        }

        [Fact]
        public void NordanixOrderIsFormEncodedAndSignedOverTheValuesTheServerReads()
        {
            // /token hands out the token TK; every other path answers the order create with refno
            // RN1.
            using (var server = new LocalServer(18865, r => (200, r.Path == "/token"
                ? "{\"body\":{\"ack\":true,\"coid\":\"C1\",\"token\":\"TK\"}}"
                : "{\"result_code\":\"0\",\"body\":{\"refno\":\"RN1\",\"orderId\":\"O1\"}}")))
            {
                var service = new LogisticsService(new LogisticsAuthInfo
                {
                    LogisticsCompany = LogisticsCompanyEnum.NORDANIX,
                    AuthInfo = new List<ConfigInfo> { new ConfigInfo { Identity = "appKey", ConfigValue = "K1" }, new ConfigInfo { Identity = "appSecret", ConfigValue = "S1" } }
                });

                var result = service.SubMit(new RequestSubData
                {
                    ChannelCode = "CH1",
                    CompanyCode = LogisticsCompanyEnum.NORDANIX,
                    ConfigInfo = new List<ConfigInfo>(),
                    OrderInfo = new OrderInfo { PackageNumber = "P1", CountryCode = "DE", Contact = "Ann", Phone = "+49 30 1234", Address1 = "A&B Str. 5%", SenderAddress = new AddressInfo { Name = "Li" },
                        OrderDetails = new List<OrderDetailInfo> { new OrderDetailInfo { SkuCode = "S1", Quantity = 1 } } }
                });

                // Exactly one order-create request is expected, alongside the token call.
                var sent = server.Requests.Single(r => r.Path == "/order/create");
                var body1 = sent.Form["body1"];
                var order = Newtonsoft.Json.Linq.JObject.Parse(body1);
                // The order JSON in the body1 form field keeps the & and % of the street once
                // decoded.
                Assert.Equal("A&B Str. 5%", (string)order["street"]);
                Assert.Equal("+49 30 1234", (string)order["phone"]);
                // The token header is Base64 JSON with four characters swapped for symbols; the
                // Replace calls undo the swap before decoding, so its timestamp can be reused.
                var token = Newtonsoft.Json.Linq.JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(sent.Headers["token"].Replace("-", "a").Replace("#", "c").Replace("^", "x").Replace("$", "M"))));
                // The signed text lists body1, nonce, timestamp, token and version in alphabetical
                // order, with raw values joined by & and =.
                var signed = "body1=" + body1 + "&nonce=slnkda&timestamp=" + (string)token["timestamp"] + "&token=TK&version=1.0";
                // The expected sign is the uppercase MD5 of the Base64 of that text with the
                // appSecret appended.
                Assert.Equal((Convert.ToBase64String(Encoding.UTF8.GetBytes(signed)) + "S1").StringToMD5(Encoding.UTF8).ToUpper(), sent.Headers["sign"]);
                Assert.True(result.IsSuccess, result.ErrorMessages);
                // refno becomes TrackingNo.
                Assert.Equal("RN1", result.TrackingNo);
            }
        }

        [Fact]
        public void ShopeeDropOffIsArrangedAtTheReturnedBranchInTheSendersName()
        {
            // As in the pickup test, the flag makes the tracking number appear only after the ship
            // request.
            var shipped = false;
            using (var server = new LocalServer(18088, r =>
            {
                if (r.Path == "/v2/Logistics/GetTrackingNumber")
                    return (200, "{\"Status\":true,\"Data\":{\"IsSuccess\":true,\"response\":{\"tracking_number\":\"" + (shipped ? "TN6" : "") + "\"}}}");
                // Drop-off needs a branch and the sender's real name; two branches are offered.
                if (r.Path == "/v2/Logistics/GetShippingParameter")
                    return (200, "{\"Status\":true,\"Data\":{\"IsSuccess\":true,\"response\":{\"info_needed\":{\"dropoff\":[\"branch_id\",\"sender_real_name\"]},"
                        + "\"dropoff\":{\"branch_list\":[{\"branch_id\":21,\"city\":\"Taipei\"},{\"branch_id\":22,\"city\":\"Taichung\"}]}}}}");
                shipped = true;
                return (200, "{\"Status\":true,\"Data\":{\"IsSuccess\":true}}");
            }))
            {
                var service = new LogisticsService(new LogisticsAuthInfo { LogisticsCompany = LogisticsCompanyEnum.Shopee, AuthInfo = new List<ConfigInfo>() });

                var result = service.SubMit(new RequestSubData { ChannelCode = "CH1", CompanyCode = LogisticsCompanyEnum.Shopee, ConfigInfo = new List<ConfigInfo>(),
                    OrderInfo = new OrderInfo { OnlineOrderNo = "O6", Token = "T6", ShopIdentity = "S6", SenderAddress = new AddressInfo { Name = "Li Wei" } } });

                var dropoff = Newtonsoft.Json.Linq.JObject.Parse(server.Requests.Single(r => r.Path == "/v2/Logistics/ShipOrder").Body)["dropoff"];
                // The first branch in the list is chosen.
                Assert.Equal(21, (int)dropoff["branch_id"]);
                // The sender's real name is taken from SenderAddress.Name.
                Assert.Equal("Li Wei", (string)dropoff["sender_real_name"]);
                Assert.True(result.IsSuccess, result.ErrorMessages);
                Assert.Equal("TN6", result.TrackingNo);
            }
        }
    }
}
