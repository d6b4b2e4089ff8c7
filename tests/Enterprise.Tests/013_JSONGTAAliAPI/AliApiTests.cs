/*
 * Drives the AliExpress API layer against two local servers: the account server on 18015 and the
 * Qimen gateway on 18013. Each test checks both the form a call posts and how the canned answer
 * maps to the program's entities. NewShop gives each test a shop whose Nickname is "shop " plus
 * its identity. SignIn registers that identity with the IsPurchase flag the test needs before any
 * API call is made. The posted fields (method, customerId and the JSON parameter) are read from
 * the gateway's single recorded request. The logistics test maps a response built in memory and
 * needs neither server nor sign-in.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.Ali.API;
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using QimenCloud.Api.scene6h9hgk3463.Response;
using QimenCloud.Api.sceneqimen.Request;
using Xunit;

namespace Enterprise.Tests.AliApi
{
    /// <summary>
    /// The AliExpress API layer's purchase gate and an order-list call through the Qimen stand-in,
    /// whose gateway (QimenGatewayUrl) is the test's server on port 18013; the account server
    /// (apiUri) is the test's server on port 18015.
    /// </summary>
    public class AliApiTests
    {
        /// <summary>
        /// Each shop is marked authorized with a fresh id from ShopIds.Next(). The nickname "shop "
        /// + identity is what the refusal message later shows.
        /// </summary>
        private static OnlineShop NewShop(string identity)
        {
            return new OnlineShop { ShopId = ShopIds.Next(), ShopType = ShopType.ALiExpress, ShopIdentity = identity, Nickname = "shop " + identity, Authrized = true };
        }

        /// <summary>
        /// The ShopInfo list becomes the signed-in member's Shops, which is where each test sets
        /// whether its shop counts as bought.
        /// </summary>
        private static void SignIn(params ShopInfo[] shops)
        {
            JSON.GTA.Utilities.WebUtility.OptimalRoute();
            JSON.GTA.AppContext.SetAccount(new MemberInfo { Id = 7, Account = "seller", Password = "pw", Shops = new ReadOnlyCollection<ShopInfo>(shops) }, null, new OnlineShop[0]);
        }

        /// <summary>
        /// The account server answers "false", so GetQmApi throws with the refusal text that names
        /// the shop's nickname. The account server received exactly one GetPurchase request
        /// carrying the shop identity, while the gateway received nothing.
        /// </summary>
        [Fact]
        public void An_unbought_shop_is_refused_before_any_gateway_call()
        {
            var shop = NewShop("cn-unbought");
            SignIn(new ShopInfo { Identity = shop.ShopIdentity, IsPurchase = false });
            using (var account = new LocalServer(18015, "false"))
            using (var gateway = new LocalServer(18013, "{}"))
            {
                var error = Assert.Throws<Exception>(() => ApiHelper.GetQmApi(shop));

                Assert.Equal("当前店铺(shop cn-unbought)未购买，请先购买！", error.Message);
                Assert.Equal("/api/Shop/GetPurchase", account.Requests.Single().Path);
                Assert.Contains("cn-unbought", account.Requests.Single().Body);
                Assert.Empty(gateway.Requests);
            }
        }

        /// <summary>
        /// The gateway answer holds one order with one product line. Amounts come as text: "12.50"
        /// maps to PayAmount 12.5, and product_count "2" maps to Quantity 2.
        /// </summary>
        [Fact]
        public void A_bought_shops_order_list_goes_through_the_gateway_and_maps_to_orders()
        {
            var shop = NewShop("cn-bought");
            SignIn(new ShopInfo { Identity = shop.ShopIdentity, IsPurchase = true });
            const string answer = @"{""aliexpress_trade_findorderlistquery_response"":{""result"":{""total_item"":51,""order_list"":[
                {""order_id"":8001,""order_status"":""WAIT_SELLER_SEND_GOODS"",""gmt_create"":""2024-05-01 10:00:00"",""gmt_pay_time"":""2024-05-01 10:05:00"",
                 ""pay_amount"":{""amount"":""12.50"",""currency_code"":""USD""},
                 ""product_list"":[{""child_id"":9001,""product_id"":77,""product_name"":""Mug"",""product_count"":""2"",""sku_code"":""MUG-R"",
                   ""product_unit_price"":{""amount"":""6.25"",""currency_code"":""USD""},""total_product_amount"":{""amount"":""12.50"",""currency_code"":""USD""},
                   ""logistics_type"":""CAINIAO_STANDARD"",""logistics_service_name"":""Cainiao Standard""}]}]}}}";
            using (var gateway = new LocalServer(18013, r => LocalServer.Json(answer)))
            {
                // The shop identity set in Id reaches the gateway as customerId. Param1_ goes out
                // as the field param1: the trailing underscore is dropped, and the object is sent
                // as JSON with snake_case names such as order_status.
                var request = new AliexpressTradeFindorderlistqueryRequest
                {
                    Id = shop.ShopIdentity,
                    Param1_ = new AliexpressTradeFindorderlistqueryRequest.OrderListRequestDomain { OrderStatus = "WAIT_SELLER_SEND_GOODS", Page = 1, PageSize = 50, CreateDateStart = "2024-05-01 00:00:00" }
                };
                var response = ApiHelper.GetQmApi(shop).TradeFindorderlistquery(request);
                // HandleError must not throw for this answer, since it carries no failure flag or
                // error code.
                ApiHelper.HandleError(response, shop);
                var orders = response.Mapping(shop);

                var form = gateway.Requests.Single().Form;
                // The method name is derived from the response type's name: the Response suffix is
                // dropped, and each capitalised word is lower-cased and joined with dots.
                Assert.Equal("aliexpress.trade.findorderlistquery", form["method"]);
                Assert.Equal("cn-bought", form["customerId"]);
                Assert.Contains("\"order_status\":\"WAIT_SELLER_SEND_GOODS\"", form["param1"]);
                Assert.Equal(51, response.Result.TotalItem);
                var order = Assert.Single(orders);
                Assert.Equal(8001, order.OrderID);
                Assert.Equal(AliOrderState.WAIT_SELLER_SEND_GOODS, order.OrderState);
                Assert.Equal(12.5, order.PayAmount);
                Assert.Equal("USD", order.CurrencyCode);
                var product = Assert.Single(order.OrderProducts);
                Assert.Equal(9001, product.ChildId);
                Assert.Equal(2, product.Quantity);
                Assert.Equal("MUG-R", product.StoreCode);
                // ServiceName takes logistics_type (CAINIAO_STANDARD), not logistics_service_name.
                Assert.Equal("CAINIAO_STANDARD", product.Logistics.ServiceName);
            }
        }

        /// <summary>
        /// The first answer item has status "acceptissue" and maps to WaitBuyerResponse; the second
        /// has "arbitration" and maps to WaitSellerClose. An item's parent_order_id becomes OrderID
        /// (8100), and its order_id becomes ChildOrderID (8101). The answer's total of 51 items
        /// comes back as 2 pages.
        /// </summary>
        [Fact]
        public void A_dispute_list_maps_the_platforms_states_and_counts_its_pages()
        {
            var shop = NewShop("cn-issues");
            SignIn(new ShopInfo { Identity = shop.ShopIdentity, IsPurchase = true });
            const string answer = @"{""aliexpress_issue_issuelist_get_response"":{""total_item"":51,""data_list"":[
                {""issue_id"":31,""order_id"":8101,""parent_order_id"":8100,""buyer_login_id"":""b1"",""issue_status"":""acceptissue"",""gmt_create"":""2024-05-02 09:00:00"",""reason_english"":""Not received""},
                {""issue_id"":32,""order_id"":8201,""parent_order_id"":8200,""buyer_login_id"":""b2"",""issue_status"":""arbitration"",""gmt_create"":""2024-05-03 09:00:00""}]}}";
            using (var gateway = new LocalServer(18013, r => LocalServer.Json(answer)))
            {
                // The call asks for page 1 with the WaitBuyerResponse filter and order number
                // 8100. The query_dto field carries the number as order_no and the filter in lower
                // case.
                var issues = new IssueOrderAPI().QueryIssueList(1, out int totalPage, shop, AliIssueStatusEnum.WaitBuyerResponse, 8100);

                var form = gateway.Requests.Single().Form;
                Assert.Equal("aliexpress.issue.issuelist.get", form["method"]);
                Assert.Contains("\"order_no\":8100", form["query_dto"]);
                Assert.Contains("\"issue_status\":\"waitbuyerresponse\"", form["query_dto"]);
                Assert.Equal(2, totalPage);
                Assert.Equal(new long[] { 31, 32 }, issues.Select(i => i.IssueID).ToArray());
                Assert.Equal(new[] { AliIssueStatusEnum.WaitBuyerResponse, AliIssueStatusEnum.WaitSellerClose }, issues.Select(i => i.IssueStatus).ToArray());
                Assert.Equal(8100, issues[0].OrderID);
                Assert.Equal(8101, issues[0].ChildOrderID);
                Assert.Equal("Not received", issues[0].ReasonEnglish);
            }
        }

        /// <summary>
        /// Here the platform's word "waitsellerconfirmrefund" equals the enum name apart from case.
        /// The test passes no order number.
        /// </summary>
        [Fact]
        public void A_dispute_in_an_ordinary_state_maps_to_its_status()
        {
            var shop = NewShop("cn-issue-state");
            SignIn(new ShopInfo { Identity = shop.ShopIdentity, IsPurchase = true });
            const string answer = @"{""aliexpress_issue_issuelist_get_response"":{""total_item"":1,""data_list"":[
                {""issue_id"":41,""order_id"":8301,""parent_order_id"":8300,""buyer_login_id"":""b3"",""issue_status"":""waitsellerconfirmrefund"",""gmt_create"":""2024-05-04 09:00:00""}]}}";
            using (var gateway = new LocalServer(18013, r => LocalServer.Json(answer)))
            {
                var issues = new IssueOrderAPI().QueryIssueList(1, out int totalPage, shop, AliIssueStatusEnum.WaitSellerConfirmRefund);

                Assert.Equal(AliIssueStatusEnum.WaitSellerConfirmRefund, Assert.Single(issues).IssueStatus);
            }
        }

        /// <summary>
        /// The detail sets no fee or currency, and mapping still yields a fee of 0 and the currency
        /// "CNY".
        /// </summary>
        [Fact]
        public void A_logistics_order_without_any_fee_maps_to_a_zero_fee_in_CNY()
        {
            var response = new AliexpressLogisticsQuerylogisticsorderdetailResponse
            {
                Result = new AliexpressLogisticsQuerylogisticsorderdetailResponse.ResultDomain
                {
                    ResultList = new List<AliexpressLogisticsQuerylogisticsorderdetailResponse.AeopLogisticsOrderDetailDTODomain>
                    {
                        new AliexpressLogisticsQuerylogisticsorderdetailResponse.AeopLogisticsOrderDetailDTODomain { LogisticsOrderId = 5, TradeOrderId = 8400, InternationalLogisticsNum = "LP001" }
                    }
                }
            };

            var info = Assert.Single(response.Mapping());

            Assert.Equal("LP001", info.TrackingNumber);
            Assert.Equal(0, info.LogisticsFee);
            Assert.Equal("CNY", info.Currency);
        }

        /// <summary>
        /// Text fields are converted: child_id "55" becomes 55, rank "2" becomes MsgRank.Rank2,
        /// deal_stat "1" becomes true, and read_stat "0" becomes false. The numeric order_id 8100
        /// comes back as the string "8100".
        /// </summary>
        [Fact]
        public void The_buyer_message_list_maps_each_channels_flags_rank_and_order()
        {
            var shop = NewShop("cn-messages");
            SignIn(new ShopInfo { Identity = shop.ShopIdentity, IsPurchase = true });
            const string answer = @"{""aliexpress_message_versiontwo_querymsgrelationlist_response"":{""result"":{""relation_list"":[
                {""channel_id"":""ch-1"",""message_time"":""1714640400000"",""child_id"":""55"",""other_login_id"":""buyer1"",""rank"":""2"",""deal_stat"":""1"",""read_stat"":""0"",
                 ""unread_count"":3,""last_message_id"":901,""last_message_content"":""Where is my parcel?"",""order_id"":8100}]}}}";
            using (var gateway = new LocalServer(18013, r => LocalServer.Json(answer)))
            {
                // The true argument reaches the query as only_un_readed, and MsgRank.Rank2 reaches
                // it as rank "2". The null arguments are left out of the JSON.
                var relations = MessageQmApi.Current.QueryMsgRelationList(shop, 1, true, null, MsgRank.Rank2, null, null);

                var form = gateway.Requests.Single().Form;
                Assert.Equal("aliexpress.message.versiontwo.querymsgrelationlist", form["method"]);
                Assert.Contains("\"only_un_readed\":true", form["query"]);
                Assert.Contains("\"rank\":\"2\"", form["query"]);
                var relation = Assert.Single(relations);
                Assert.Equal("ch-1", relation.ChannelId);
                Assert.Equal(55, relation.ChildId);
                Assert.Equal(MsgRank.Rank2, relation.Rank);
                Assert.True(relation.DealStat);
                Assert.False(relation.ReadStat);
                Assert.Equal(3, relation.UnreadCount);
                Assert.Equal("8100", relation.OrderId);
            }
        }

        /// <summary>
        /// The window ends are passed as UTC midnights and sent as milliseconds since 1970. The two
        /// values differ by 86,400,000 ms, one day.
        /// </summary>
        [Fact]
        public void The_buyer_message_list_sends_its_time_window()
        {
            var shop = NewShop("cn-messages-window");
            SignIn(new ShopInfo { Identity = shop.ShopIdentity, IsPurchase = true });
            using (var gateway = new LocalServer(18013, r => LocalServer.Json(@"{""aliexpress_message_versiontwo_querymsgrelationlist_response"":{""result"":{""relation_list"":[]}}}")))
            {
                MessageQmApi.Current.QueryMsgRelationList(shop, 1, null, null, null, new DateTime(2024, 5, 1, 0, 0, 0, DateTimeKind.Utc), new DateTime(2024, 5, 2, 0, 0, 0, DateTimeKind.Utc));

                // The request's Query_ property reaches the gateway as the field query, with
                // nested names in snake_case such as start_time and end_time.
                var query = gateway.Requests.Single().Form["query"];
                Assert.Contains("\"start_time\":1714521600000", query);
                Assert.Contains("\"end_time\":1714608000000", query);
            }
        }
    }
}
