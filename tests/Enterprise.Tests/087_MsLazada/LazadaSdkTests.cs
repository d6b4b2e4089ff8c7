/*
 * Calls the Lazada SDK's client classes against a local gateway and checks what each call sent:
 * the HTTP method, the path, the parameters and the signature. It then checks what the SDK parsed
 * from the canned reply. Each test opens a Gateway with a JSON answer, makes one SDK call and
 * reads the recorded request. The path is /rest followed by the API name, and Sign recomputes the
 * expected signature from that name and the received parameters. Disposing the Gateway waits for
 * its one exchange, then stops the shared listener, which the next test starts again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using Ms.Lazada;
using Ms.Lazada.API.DataMoat;
using Ms.Lazada.API.Product;
using Ms.Lazada.Model.DataMoat;
using Ms.Lazada.Sdk.API.Fulifillment;
using Ms.Lazada.Sdk.API.Shop;
using Ms.Lazada.Sdk.Model.FlexicomboRequest;
using Ms.Lazada.Sdk.Model.IMRequest;
using Ms.Lazada.Sdk.Model.Request;
using Ms.Lazada.Sdk.Model.Request.OrderFulfilment;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.MsLazada
{
    /// <summary>
    /// Each call goes through the SDK's own client to a local gateway (Lazada:Host in app.config).
    /// </summary>
    public class LazadaSdkTests
    {
        /// <summary>
        /// The SDK must sign with this same secret, or every sign comparison below fails.
        /// </summary>
        private const string Secret = "YOUR_APP_SECRET";

        [Fact]
        public void Products_GetProductItem_SignsQueryAndReadsItem()
        {
            using (var gateway = new Gateway("{\"code\":\"0\",\"data\":{\"item_id\":123,\"status\":\"Active\",\"primary_category\":42}}"))
            {
                var response = new LazadaTools("tok", CountryEnum.MY).GetProductItem(123, "SKU-1");

                var request = gateway.Request;
                Assert.Equal("GET", request.Method);
                Assert.Equal("/rest/product/item/get", request.Path);
                // GET calls carry their parameters in the query string, which is where the Gateway
                // reads them.
                Assert.Equal("123", request.Params["item_id"]);
                Assert.Equal("SKU-1", request.Params["seller_sku"]);
                Assert.Equal("tok", request.Params["access_token"]);
                Assert.Equal("YOUR_APP_KEY", request.Params["app_key"]);
                Assert.Equal("sha256", request.Params["sign_method"]);
                // The signed API name leaves out the /rest prefix of the URL path.
                Assert.Equal(Sign(Secret, "/product/item/get", request.Params), request.Params["sign"]);
                Assert.Equal(42, response.data.primary_category);
                Assert.Equal("Active", response.data.status);
            }
        }

        [Fact]
        public void Orders_GetOrders_SendsFiltersAndReadsOrders()
        {
            using (var gateway = new Gateway("{\"code\":\"0\",\"data\":{\"count\":1,\"orders\":[{\"order_number\":555,\"voucher\":\"1.50\"}]}}"))
            {
                var response = new LazadaOrder("tok", CountryEnum.SG).GetOrders(new OrderRequestModel { Status = Status.pending, Limit = 20 });

                var request = gateway.Request;
                Assert.Equal("GET", request.Method);
                Assert.Equal("/rest/orders/get", request.Path);
                Assert.Equal("pending", request.Params["status"]);
                Assert.Equal("20", request.Params["limit"]);
                // A filter left unset is not sent at all, so it takes no part in the signature.
                Assert.False(request.Params.ContainsKey("created_after"));
                Assert.Equal(Sign(Secret, "/orders/get", request.Params), request.Params["sign"]);
                Assert.True(response.IsSuccess);
                Assert.Equal(555, response.Data.Orders.Single().OrderNumber);
            }
        }

        [Fact]
        public void Auth_GetShopInfo_ExchangesCodeForToken()
        {
            using (var gateway = new Gateway("{\"code\":\"0\",\"access_token\":\"AT\",\"refresh_token\":\"RT\",\"expires_in\":604800,"
                + "\"country_user_info\":[{\"country\":\"my\",\"seller_id\":\"S1\",\"user_id\":\"U1\"}]}"))
            {
                var shop = new MemberTools().GetShopInfo("the-code");

                var request = gateway.Request;
                Assert.Equal("GET", request.Method);
                Assert.Equal("/rest/auth/token/create", request.Path);
                Assert.Equal("the-code", request.Params["code"]);
                Assert.Equal(Sign(Secret, "/auth/token/create", request.Params), request.Params["sign"]);
                Assert.Equal("AT", shop.access_token);
                Assert.Equal(604800, shop.expires_in);
                Assert.Equal("S1", shop.country_user_info.Single().seller_id);
            }
        }

        [Fact]
        public void Logistics_OrderFulfillPack_PostsPackAsJson()
        {
            using (var gateway = new Gateway("{\"code\":\"0\",\"result\":{\"success\":true,\"data\":{\"pack_order_list\":[{\"order_id\":9,"
                + "\"order_item_list\":[{\"order_item_id\":91,\"tracking_number\":\"TN1\"}]}]}}}"))
            {
                var response = new LazadaFulfillment("tok", CountryEnum.TH).OrderFulfillPack(new OrderFulfillPackReq
                {
                    PackReq = new OrderFulfillPack
                    {
                        ShipmentProviderCode = "LEX",
                        PackOrderList = new[] { new PackOrderList { OrderId = 9, OrderItemList = new long[] { 91 } } }
                    }
                });

                var request = gateway.Request;
                Assert.Equal("POST", request.Method);
                Assert.Equal("/rest/order/fulfill/pack", request.Path);
                // The pack request travels as one JSON string in the packReq parameter, with
                // snake_case field names.
                var pack = JObject.Parse(request.Params["packReq"]);
                Assert.Equal("LEX", (string)pack["shipment_provider_code"]);
                Assert.Equal(91, (long)pack["pack_order_list"][0]["order_item_list"][0]);
                Assert.Equal(Sign(Secret, "/order/fulfill/pack", request.Params), request.Params["sign"]);
                Assert.Equal("TN1", response.Result.Data.PackOrderList[0].OrderItemList[0].TrackingNumber);
            }
        }

        [Fact]
        public void Logistics_PrintAWB_SendsTheDocTypeByName()
        {
            using (var gateway = new Gateway("{\"code\":\"0\",\"result\":{\"success\":true,\"data\":{\"file\":\"F\"}}}"))
            {
                new LazadaFulfillment("tok", CountryEnum.TH).PrintAWB(new OrderPackageDocumentReq { GetDocumentReq = new OrderDocumentReq { DocType = DocTypeEnum.PDF } });

                var request = JObject.Parse(gateway.Request.Params["getDocumentReq"]);
                // The enum value is sent by its name, PDF, not as a number.
                Assert.Equal("PDF", (string)request["doc_type"]);
            }
        }

        [Fact]
        public void Marketing_DeactivateFlexiCombo_PostsThePromotionId()
        {
            using (var gateway = new Gateway("{\"code\":\"0\",\"success\":true}"))
            {
                var response = new MarketingTools("tok", CountryEnum.PH).DeactivateFlexiCombo(new DeactivateFlexiComboRequest { id = 77 });

                var request = gateway.Request;
                Assert.Equal("POST", request.Method);
                Assert.Equal("/rest/promotion/flexicombo/deactivate", request.Path);
                Assert.Equal("77", request.Params["id"]);
                Assert.Equal(Sign(Secret, "/promotion/flexicombo/deactivate", request.Params), request.Params["sign"]);
                Assert.True(response.success);
            }
        }

        [Fact]
        public void Chat_SendMessage_IsSignedWithTheImApp()
        {
            using (var gateway = new Gateway("{\"code\":\"0\",\"success\":true,\"data\":{\"message_id\":\"M1\"}}"))
            {
                var response = new LazadaIMTools("tok", CountryEnum.VN).SendMessage(new SendMessageRequest { session_id = "S", template_id = "1", txt = "hi" });

                var request = gateway.Request;
                Assert.Equal("POST", request.Method);
                Assert.Equal("/rest/im/message/send", request.Path);
                // Chat calls carry the IM app's key and are signed with the IM app's secret
                // instead of the main app's.
                Assert.Equal("YOUR_IM_APP_KEY", request.Params["app_key"]);
                Assert.Equal("hi", request.Params["txt"]);
                // A null img_url is left out of the request, so it is not part of the signature
                // either.
                Assert.False(request.Params.ContainsKey("img_url"));
                Assert.Equal(Sign("YOUR_IM_APP_SECRET", "/im/message/send", request.Params), request.Params["sign"]);
                Assert.Equal("M1", response.data.message_id);
            }
        }

        [Fact]
        public void Media_UploadVideoBlock_SendsTheFileThroughTheGatewayClient()
        {
            using (var gateway = new Gateway("{\"code\":\"0\",\"e_tag\":\"E1\",\"success\":true}"))
            {
                var block = new LazadaTools("tok", CountryEnum.ID).UploadVideoBlock("U1", "0", "1", Encoding.ASCII.GetBytes("VIDEODATA"), "v.mp4");

                var request = gateway.Request;
                Assert.Equal("POST", request.Method);
                Assert.Equal("/rest/media/video/block/upload", request.Path);
                Assert.Equal("U1", request.Params["uploadId"]);
                Assert.Equal("tok", request.Params["access_token"]);
                // The upload is a multipart body. The file part carries the file name and the raw
                // bytes, while Params holds only the text fields.
                Assert.Contains("filename=\"v.mp4\"", request.Body);
                Assert.Contains("VIDEODATA", request.Body);
                Assert.Equal(Sign(Secret, "/media/video/block/upload", request.Params), request.Params["sign"]);
                Assert.Equal("E1", block.e_tag);
            }
        }

        [Fact]
        public void Risk_ComputeRisk_ReadsTheRiskScore()
        {
            using (var gateway = new Gateway("{\"code\":\"0\",\"result\":{\"success\":true,\"risk\":0.8,\"riskType\":\"ACCOUNT\"}}"))
            {
                var result = new DataMoatApi().ComputeRisk(new ComputeRiskDto { ati = "ATI" });

                var request = gateway.Request;
                Assert.Equal("/rest/datamoat/compute_risk", request.Path);
                Assert.Equal("ATI", request.Params["ati"]);
                Assert.Equal(Sign(Secret, "/datamoat/compute_risk", request.Params), request.Params["sign"]);
                // The risk score is read as a decimal, 0.8m.
                Assert.Equal(0.8m, result.risk);
                Assert.Equal("ACCOUNT", result.riskType);
            }
        }

        [Fact]
        public void ErrorCode_IsThrownWithTheGatewayMessage()
        {
            using (var gateway = new Gateway("{\"code\":\"IllegalAccessToken\",\"type\":\"ISV\",\"message\":\"bad token\"}"))
            {
                var ex = Assert.Throws<Exception>(() => new LazadaSeller("tok", CountryEnum.MY).GetSeller());

                Assert.Equal("/rest/seller/get", gateway.Request.Path);
                // A non-zero code becomes an Exception whose message is "Lazada:", the code, a
                // full-width colon and the gateway's message.
                Assert.Equal("Lazada:IllegalAccessToken：bad token", ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the expected signature by sorting every parameter except sign by key in ordinal
        /// order and appending each as key then value after the API name. The text is hashed with
        /// HMAC-SHA256 keyed by the UTF-8 secret and written as uppercase hex without dashes. For
        /// example, a=1 and b=2 on /orders/get sign the text /orders/geta1b2. Ordinal order puts
        /// uppercase keys before lowercase ones.
        /// </summary>
        private static string Sign(string secret, string apiName, IDictionary<string, string> parameters)
        {
            var text = apiName + string.Concat(parameters.Where(p => p.Key != "sign").OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + p.Value));
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secret)))
            {
                return BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");
            }
        }

        /// <summary>
        /// Answers one request on 127.0.0.1:18087 and keeps what was sent.
        /// </summary>
        private sealed class Gateway : IDisposable
        {
            /// <summary>
            /// Static, so every Gateway reuses one listener on a fixed port. Dispose stops it, and
            /// the next constructor starts it again when IsListening is false.
            /// </summary>
            private static readonly HttpListener listener = new HttpListener { Prefixes = { "http://127.0.0.1:18087/" } };
            /// <summary>
            /// Completes with the one request the background task answers.
            /// </summary>
            private readonly Task<Received> received;

            public Gateway(string answer)
            {
                if (!listener.IsListening)
                {
                    listener.Start();
                }
                // Takes a single context, so each Gateway answers exactly one request and records
                // it.
                received = Task.Run(() =>
                {
                    var context = listener.GetContext();
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }
                    var result = new Received { Method = context.Request.HttpMethod, Path = context.Request.Url.AbsolutePath, Body = body };
                    // A missing content type is treated as empty.
                    if ((context.Request.ContentType ?? "").StartsWith("multipart/form-data"))
                    {
                        // Reads each text part as a quoted name, a blank line and a one-line
                        // value. A file part has more after its name, such as a filename and a
                        // content type, so the pattern skips it.
                        result.Params = Regex.Matches(body, "name=\"([^\"]+)\"\r\n\r\n(.*?)\r\n").Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
                    }
                    else
                    {
                        // GET parameters come from the URL query, and other methods send them
                        // form-encoded in the body.
                        var form = HttpUtility.ParseQueryString(context.Request.HttpMethod == "GET" ? context.Request.Url.Query : body);
                        result.Params = form.AllKeys.ToDictionary(k => k, k => form[k]);
                    }
                    var bytes = Encoding.UTF8.GetBytes(answer);
                    // The connection is closed after the reply so that no socket stays tied to a
                    // listener that Dispose is about to stop.
                    context.Response.KeepAlive = false;
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                    return result;
                });
            }

            public Received Request
            {
                // Waits up to ten seconds for the exchange and throws TimeoutException if no
                // request arrived.
                get { return received.Wait(10000) ? received.Result : throw new TimeoutException("no request"); }
            }

            public void Dispose()
            {
                // Lets the pending exchange finish, for at most ten seconds, before stopping, so
                // an answer being written is not cut off.
                received.Wait(10000);
                listener.Stop();
            }
        }

        /// <summary>
        /// Plain record of one request: its method, path, raw body and the parameters parsed from
        /// it.
        /// </summary>
        private sealed class Received
        {
            public string Method;
            public string Path;
            public string Body;
            public Dictionary<string, string> Params;
        }
    }
}
