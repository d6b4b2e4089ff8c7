/*
 * Wraps order search and order detail lookup. Both post their request model as a body through
 * TikTokBase's HttpPost, which puts the constructor's shop id and token in the query string, and
 * both return the parsed envelope unchecked.
 */
using Ms.TikTok.Sdk.Standard.Common;
using Ms.TikTok.Sdk.Standard.Model.Request.Order;
using Ms.TikTok.Sdk.Standard.Model.Response;

namespace Ms.TikTok.Sdk.Standard
{

    /// <summary>
    /// 订单相关API
    /// </summary>
    public class OrderAPI : TikTokBase
    {

        public OrderAPI(string shopId, string accessToken) : base(shopId, accessToken)
        {

        }

        /// <summary>
        /// 5.1 搜索订单
        /// </summary>
        public BaseResponseModel<GetOrderListResponse> GetOrderList(GetOrderListRequest model)
        {
            return HttpPost<GetOrderListRequest, GetOrderListResponse>("/api/orders/search", model);
        }

        /// <summary>
        /// 5.2 获取订单详情
        /// </summary>
        public BaseResponseModel<GetOrderDetailResponse> GetOrderDetail(GetOrderDetailRequest model)
        {
            return HttpPost<GetOrderDetailRequest, GetOrderDetailResponse>("/api/orders/detail/query", model);
        }
    }
}
