/*
 * Runs the Miravia SDK classes and AliChoiceProduct against an IopGateway on port 18112 and checks
 * each call's envelope, API parameters and parsed Body. The account from Account supplies the
 * token and also fills seller id and channel when a request leaves them unset. The tests find
 * those under different names per API: channel_seller_id and channel, open_channel, or seller_id
 * and channel_type inside a nested JSON parameter. Requests travel as flat parameters, as one JSON
 * parameter, or as multipart with a file part.
 */
using System;
using System.Text;
using Enterprise.Tests.Iop;
using MS.Miravia.SDK.Dtos;
using MS.Miravia.SDK.Dtos.Enum;
using MS.Miravia.SDK.Dtos.Request;
using MS.Miravia.SDK.Dtos.Request.GlobalMediacenter;
using MS.Miravia.SDK.Dtos.Request.Logistics;
using MS.Miravia.SDK.Dtos.Request.Order;
using MS.Miravia.SDK.Dtos.Request.WarehouseProduct;
using MS.Miravia.SDK.Impl;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.Miravia
{
    /// <summary>The Miravia SDK against a local gateway (appSettings Miravia:Host points at port 18112).</summary>
    public class MiraviaSdkTests
    {
        private const int Port = 18112;

        /// <summary>Seller id and channel left unset in a request are taken from here.</summary>
        private static MiraviaAccountInfo Account()
        {
            // Built fresh on each call, so no two tests share one account instance.
            return new MiraviaAccountInfo { AccessToken = "tok-2", Channel = "ARISE_ES", ChannelSellerId = 31 };
        }

        [Fact]
        public void Category_Query_FillsSellerAndChannelFromTheAccount()
        {
            using (var gateway = new IopGateway(Port, "{\"code\":\"0\",\"children_category_list\":[{\"category_id\":3,\"category_name\":\"Toys\"}]}"))
            {
                // The request sets only locale and category, so seller id 31 and channel ARISE_ES
                // can only have come from the account.
                var result = new MiraviaCategory(Account()).Query(new MiraviaCategoryRequest { locale = "es_ES", category_id = 0 });

                var call = Assert.Single(gateway.Calls);
                call.AssertSigned("GET", "arise.category.tree.list", "tok-2");
                Assert.Equal("31", call.Parameters["channel_seller_id"]);
                Assert.Equal("ARISE_ES", call.Parameters["channel"]);
                Assert.Equal("es_ES", call.Parameters["locale"]);
                Assert.False(result.IsError());
                Assert.Equal("Toys", result.Body.children_category_list[0].category_name);
            }
        }

        [Fact]
        public void Product_List_PostsThePageRequestWithItsDateFormat()
        {
            using (var gateway = new IopGateway(Port, "{\"code\":\"0\",\"total_count\":1,\"product_list\":[{\"product_id\":77,\"total_stocks\":4}]}"))
            {
                var result = new MiraviaProductQuery(Account()).Query(new MiraviaQueryPageRequest { page_size = 20, current_page = 1, update_after = new DateTime(2024, 3, 5, 14, 7, 9) });

                var call = Assert.Single(gateway.Calls);
                call.AssertSigned("POST", "arise.products.list", "tok-2");
                var sent = JObject.Parse(call.Parameters["request_param"]);
                // update_after is written in the yyyy-MM-dd HH:mm:ss form inside the JSON, with a
                // space rather than the ISO "T" separator.
                Assert.Equal("2024-03-05 14:07:09", (string)sent["update_after"]);
                // The seller id is a JSON number here, hence the cast to long rather than a string
                // compare.
                Assert.Equal(31, (long)sent["channel_seller_id"]);
                Assert.Equal("ARISE_ES", (string)sent["channel"]);
                Assert.Equal(1, result.Body.total_count);
                Assert.Equal(77, result.Body.product_list[0].product_id);
            }
        }

        [Fact]
        public void Mediacenter_ImageUpload_SendsTheContentAsMultipart()
        {
            using (var gateway = new IopGateway(Port, "{\"code\":\"0\",\"result\":{\"success\":true,\"data\":{}}}"))
            {
                // The bytes go in a file part named content carrying the origin file name, while
                // folder_id travels as an ordinary signed field.
                var result = new MiraviaGlobalMediacenter(Account()).ImageUpload(new ImageUploadRequest { origin_file_name = "b.png", content = Encoding.ASCII.GetBytes("PNGDATA"), folder_id = 12 });

                var call = Assert.Single(gateway.Calls);
                call.AssertSigned("POST", "global.mediacenter.image.upload", "tok-2");
                Assert.Equal("b.png", call.Parameters["origin_file_name"]);
                Assert.Equal("12", call.Parameters["folder_id"]);
                Assert.Contains("name=\"content\"; filename=\"b.png\"", call.Body);
                Assert.Contains("PNGDATA", call.Body);
                Assert.True(result.Body.result.success);
            }
        }

        [Fact]
        public void Order_QueryList_SendsTheRequestAsParam0AndReadsThePage()
        {
            using (var gateway = new IopGateway(Port, "{\"code\":\"0\",\"result\":{\"success\":true,\"data\":{\"order_infos\":[{\"trade_order_id\":9001,\"seller_memo\":\"m\"}],\"page_info\":{\"total_count\":1}}}}"))
            {
                var result = new MiraviaOrder(Account()).QueryList(new MiraviaOrderQueryListRequest { page_size = 50, current_page = 1, order_status = "PAID" });

                var call = Assert.Single(gateway.Calls);
                call.AssertSigned("POST", "arise.order.list.query", "tok-2");
                // This API takes the whole request as JSON text in param0, and the channel appears
                // there as open_channel.
                var sent = JObject.Parse(call.Parameters["param0"]);
                Assert.Equal("PAID", (string)sent["order_status"]);
                Assert.Equal(31, (long)sent["channel_seller_id"]);
                Assert.Equal("ARISE_ES", (string)sent["open_channel"]);
                Assert.True(result.Body.result.success);
                Assert.Equal(9001, result.Body.result.data.order_infos[0].trade_order_id);
                Assert.Equal(1, result.Body.result.data.page_info.total_count);
            }
        }

        [Fact]
        public void Logistics_Print_SendsTheNestedRequestUnderItsJsonName()
        {
            using (var gateway = new IopGateway(Port, "{\"code\":\"0\",\"request_id\":\"p1\",\"success\":true,\"content\":\"PDFBASE64\"}"))
            {
                // The inner request is serialized under print_awb_request, and the account fills
                // seller_id and channel_type inside that JSON.
                var result = new MiraviaLogistics(Account()).LogisticsPrint(new PrintAwbReq { Request = new PrintAwbRequest { PackageIdList = new[] { "FP1" }, FileType = FileTypeEnum.PDF } });

                var call = Assert.Single(gateway.Calls);
                call.AssertSigned("GET", "arise.logistics.awb.print", "tok-2");
                var sent = JObject.Parse(call.Parameters["print_awb_request"]);
                Assert.Equal(31, (long)sent["seller_id"]);
                Assert.Equal("ARISE_ES", (string)sent["channel_type"]);
                // The enum value is written by name, "PDF", not as a number.
                Assert.Equal("PDF", (string)sent["file_type"]);
                Assert.Equal("FP1", (string)sent["package_id_list"][0]);
                Assert.Equal("p1", result.RequestId);
                // RequestId comes from request_id and Content from the top-level content field of
                // the reply.
                Assert.Equal("PDFBASE64", result.Body.Content);
            }
        }

        [Fact]
        public void ChoiceProduct_UpdatePrices_SendsTheSkuPricesByGet()
        {
            using (var gateway = new IopGateway(Port, "{\"code\":\"0\",\"product_id\":66}"))
            {
                // The sku prices go as a JSON array in one GET parameter, and channel_seller_id is
                // added as a flat parameter though the request does not set it.
                var result = new AliChoiceProduct(Account()).UpdatePrices(new ChoiceProductPricesEditRequest { product_id = 66, sku_price_model_list = new[] { new sku_price_model_list { id = "s1", supply_price = "9.5" } } });

                var call = Assert.Single(gateway.Calls);
                call.AssertSigned("GET", "aliexpress.choice.product.prices.edit", "tok-2");
                Assert.Equal("66", call.Parameters["product_id"]);
                Assert.Equal("31", call.Parameters["channel_seller_id"]);
                Assert.Equal("9.5", (string)JArray.Parse(call.Parameters["sku_price_model_list"])[0]["supply_price"]);
                Assert.Equal(66, result.Body.product_id);
            }
        }

        [Fact]
        public void Errors_ErrorResponseAndFailedGatewayCodeMarkTheResultAsFailed()
        {
            // Two replies for two calls on different clients sharing the gateway: a structured
            // error_response, then a top-level error with a code other than "0".
            using (var gateway = new IopGateway(Port,
                "{\"error_response\":{\"type\":\"ISV\",\"code\":\"15\",\"msg\":\"Remote service error\",\"sub_code\":\"isv.invalid\",\"sub_msg\":\"no order \",\"request_id\":\"e1\"}}",
                "{\"type\":\"ISV\",\"code\":\"IllegalAccessToken\",\"message\":\"token invalid\",\"request_id\":\"e2\"}"))
            {
                var failed = new MiraviaSeller(Account()).Query();
                Assert.True(failed.IsError());
                // Code joins sub_code and code as "isv.invalid" + "15", while SubCode keeps
                // sub_code alone.
                Assert.Equal("isv.invalid15", failed.Code);
                Assert.Equal("no order Remote service error", failed.Message);
                Assert.Equal("isv.invalid", failed.SubCode);

                var refused = new MiraviaLogistics(Account()).ShipmentProviderQuery(new ShipmentProviderReq { Request = new ShipmentProviderRequest { TradeOrderId = "T1" } });
                Assert.True(refused.IsError());
                // A top-level code other than "0" marks failure, and the message is taken from the
                // message field.
                Assert.Equal("IllegalAccessToken", refused.Code);
                Assert.Equal("token invalid", refused.Message);
                Assert.Equal("e2", refused.RequestId);
            }
        }
    }
}
