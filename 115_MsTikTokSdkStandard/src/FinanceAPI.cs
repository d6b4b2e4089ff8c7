/*
 * Exposes two finance calls over the shared TikTokBase transport. The order settlement lookup
 * sends order_id as a query parameter through HttpGet, while settlement search posts the whole
 * request model as a body through HttpPost.
 */
using Ms.TikTok.Sdk.Standard.Common;
using Ms.TikTok.Sdk.Standard.Model.Request.Finance;
using Ms.TikTok.Sdk.Standard.Model.Response;
using Ms.TikTok.Sdk.Standard.Model.Response.Finance;

namespace Ms.TikTok.Sdk.Standard
{
    /// <summary>
    /// 订单账单相关API
    /// </summary>
    public class FinanceAPI : TikTokBase
    {

        public FinanceAPI(string shopId, string accessToken) : base(shopId, accessToken)
        {

        }

        /// <summary>
        /// 8.1 获取订单账单
        /// </summary>
        public BaseResponseModel<GetOrderSettlementsResponse> GetOrderSettlements(string orderId)
        {
            var action = "/api/finance/order/settlements";
            var data = new { order_id = orderId };
            return HttpGet<dynamic, GetOrderSettlementsResponse>(action, data);
        }

        /// <summary>
        /// 8.2 获取账单结算
        /// </summary>
        public BaseResponseModel<GetSettlementsResponse> GetSettlements(GetSettlementsRequest model)
        {
            var action = "/api/finance/settlements/search";
            // Unlike GetOrderSettlements, the filters travel in the request body, so every field
            // on GetSettlementsRequest is sent as serialized.
            return HttpPost<GetSettlementsRequest, GetSettlementsResponse>(action, model);
        }
    }
}
