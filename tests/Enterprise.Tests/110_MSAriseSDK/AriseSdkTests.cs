/*
 * Runs the Arise SDK classes against an IopGateway on port 18110, and each test queues the reply
 * text before calling. Each test then checks the one recorded call. IopCall.AssertSigned covers
 * the shared envelope: HTTP method, path, API name, session token, app key, sign method,
 * simplified flag and HMAC signature. Each test adds its API-specific parameters and the parsed
 * Body. The error test queues two replies, so its two Query calls use them in order.
 */
using System.Text;
using Enterprise.Tests.Iop;
using MS.Arise.SDK;
using MS.Arise.SDK.Dtos;
using MS.Arise.SDK.Dtos.Request;
using MS.Arise.SDK.Impl;
using Xunit;

namespace Enterprise.Tests.Arise
{
    /// <summary>The Arise SDK against a local gateway (appSettings Arise:Host points at port 18110).</summary>
    public class AriseSdkTests
    {
        /// <summary>
        /// Must match the port of the host the SDK is configured with, or its calls never reach the
        /// gateway.
        /// </summary>
        private const int Port = 18110;
        /// <summary>
        /// Shared by every test; its AccessToken is what AssertSigned expects in the session
        /// parameter.
        /// </summary>
        private static readonly AriseAccountInfo Account = new AriseAccountInfo { AccessToken = "tok-1" };

        [Fact]
        public void Category_Query_SendsSignedGetAndReadsTheChildren()
        {
            using (var gateway = new IopGateway(Port, "{\"code\":\"0\",\"request_id\":\"r1\",\"children_category_list\":[{\"category_id\":7,\"category_name\":\"Shoes\",\"leaf\":true,\"level\":2}]}"))
            {
                var result = new AriseCategory(Account).Query(new AriseCategoryRequest { channel_seller_id = 9, channel = "AE_GLOBAL", locale = "en_US", category_id = 0 });

                // Assert.Single also fails if the SDK sent more than one request for this call.
                var call = Assert.Single(gateway.Calls);
                call.AssertSigned("GET", "arise.category.tree.list", "tok-1");
                Assert.Equal("9", call.Parameters["channel_seller_id"]);
                Assert.Equal("AE_GLOBAL", call.Parameters["channel"]);
                Assert.Equal("en_US", call.Parameters["locale"]);
                // A category_id of zero is still sent as "0", so zero is not treated as unset for
                // this request.
                Assert.Equal("0", call.Parameters["category_id"]);
                Assert.False(result.IsError());
                Assert.Equal("r1", result.RequestId);
                Assert.Equal("Shoes", result.Body.children_category_list[0].category_name);
                Assert.True(result.Body.children_category_list[0].leaf);
            }
        }

        [Fact]
        public void Product_SetOffline_PostsTheIdsAsJsonToTheOfflineApi()
        {
            using (var gateway = new IopGateway(Port, "{\"code\":\"0\",\"success_product_id_list\":[1],\"error_detail_list\":[{\"product_id\":\"2\",\"error_code\":\"E1\"}]}"))
            {
                // The enum argument picks the API: Offline must lead to arise.product.offline.
                var result = new AriseProductUpdate(Account).SetOnline(new AriseSetStatusRequest { channel_seller_id = 9, channel = "AE_GLOBAL", product_ids = new long[] { 1, 2 } }, AriseSetStatusEnum.Offline);

                var call = Assert.Single(gateway.Calls);
                call.AssertSigned("POST", "arise.product.offline", "tok-1");
                // The long array travels as one compact JSON text, "[1,2]", not as repeated
                // parameters.
                Assert.Equal("[1,2]", call.Parameters["product_ids"]);
                Assert.Equal(new long[] { 1 }, result.Body.success_product_id_list);
                // A partly failed batch still parses: product 1 comes back in the success list and
                // product 2 in the error details.
                Assert.Equal("E1", result.Body.error_detail_list[0].error_code);
            }
        }

        [Fact]
        public void Image_Upload_SendsTheFileAsMultipartBesideSignedFields()
        {
            using (var gateway = new IopGateway(Port, "{\"code\":\"0\",\"result\":{\"success\":true,\"photobank_url\":\"http://img/a.jpg\",\"width\":80}}"))
            {
                var result = new AriseImage(Account).UploadImage(new AriseUploadImageRequest { FileName = "a.jpg", FileData = Encoding.ASCII.GetBytes("JPEGDATA"), GroupId = "g1" });

                var call = Assert.Single(gateway.Calls);
                call.AssertSigned("POST", "aliexpress.photobank.redefining.uploadimage", "tok-1");
                Assert.Equal("a.jpg", call.Parameters["file_name"]);
                Assert.Equal("g1", call.Parameters["group_id"]);
                // The file part has a filename after its name, so IopGateway's field pattern skips
                // it. It stays out of Parameters and the signature check and is only seen here as
                // raw body text.
                Assert.Contains("name=\"image_bytes\"; filename=\"a.jpg\"", call.Body);
                Assert.Contains("JPEGDATA", call.Body);
                Assert.True(result.Body.result.success);
                Assert.Equal("http://img/a.jpg", result.Body.result.photobank_url);
            }
        }

        [Fact]
        public void Hscode_Forecast_SendsTheRequestAsOneJsonParameter()
        {
            using (var gateway = new IopGateway(Port, "{\"code\":\"0\",\"hs_code_response_list\":[{\"leaf_hs_code_list\":[{\"hs_code\":\"0640\",\"rank\":\"1\"}]}]}"))
            {
                var result = new AriseGlobalCategory(Account).QueryForecast(new GlobalHscodeForecastQueryRequest { title = "shoe", channel = "AE_GLOBAL", category_id = 7 });

                var call = Assert.Single(gateway.Calls);
                call.AssertSigned("POST", "global.hscode.forecast.query", "tok-1");
                // The whole request object is serialized into the single request_param field;
                // Contains is used so property order and extra properties do not matter.
                Assert.Contains("\"title\":\"shoe\"", call.Parameters["request_param"]);
                Assert.Contains("\"category_id\":7", call.Parameters["request_param"]);
                Assert.Equal("0640", result.Body.hs_code_response_list[0].leaf_hs_code_list[0].hs_code);
            }
        }

        [Fact]
        public void Errors_AnErrorResponseOrAnUnreadableReplyMarkTheResultAsFailed()
        {
            // Two replies for two calls: first a structured error_response, then a body that is
            // not JSON at all.
            using (var gateway = new IopGateway(Port,
                "{\"error_response\":{\"type\":\"ISV\",\"code\":\"15\",\"msg\":\"Remote service error\",\"sub_code\":\"isv.param-error\",\"sub_msg\":\"bad id \",\"request_id\":\"r9\"}}",
                "<html>bad gateway</html>"))
            {
                var seller = new AriseSeller(Account);

                var failed = seller.Query();
                Assert.True(failed.IsError());
                // Code joins sub_code and code, "isv.param-error" + "15". Message joins sub_msg
                // and msg in the same order, and the trailing space in "bad id " is what separates
                // them.
                Assert.Equal("isv.param-error15", failed.Code);
                Assert.Equal("bad id Remote service error", failed.Message);
                Assert.Equal("r9", failed.RequestId);

                var unreadable = seller.Query();
                Assert.True(unreadable.IsError());
                // A reply that cannot be read as JSON must give the code System.Unknown rather
                // than throw.
                Assert.Equal("System.Unknown", unreadable.Code);
            }
        }
    }
}
