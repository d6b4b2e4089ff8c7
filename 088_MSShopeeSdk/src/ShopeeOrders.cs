/*
 * Wraps the shop API's order endpoints for listing unbound orders and reading order details, both
 * through the typed ShopeeBase.Post, which throws on failure.
 */
using MS.Shopee.Sdk.Request.Orders;
using MS.Shopee.Sdk.Response;
using MS.Shopee.Sdk.Response.Orders;
using System.Collections.Generic;

namespace MS.Shopee.Sdk
{
    public class ShopeeOrders : ShopeeBase
    {
        public ShopeeOrders(long shopId) : base(shopId)
        {
        }

        public GetUnbindOrderListResponse GetUnbindOrderList(GetUnbindOrderListRequest request)
        {
            // https://open.shopee.com/documents?module=99&type=1&id=1821&version=1
            return this.Post<GetUnbindOrderListResponse>("/orders/unbind/list", request);
        }

        /// <summary>
        /// 订单详情
        /// </summary>
        /// <param name="ordersnList"></param>
        /// <returns></returns>
        public GetOrderDetailsResponse GetOrderDetails(List<string> ordersnList)
        {
            // A null or empty list returns a freshly constructed response without calling the API.
            if (ordersnList == null || ordersnList.Count == 0)
            {
                return new GetOrderDetailsResponse();
            }

            // The order numbers are sent under the key ordersn_list.
            var req = new
            {
                ordersn_list = ordersnList
            };

            // https://open.shopee.com/documents?id=3400&version=1
            return this.Post<GetOrderDetailsResponse>("/orders/detail", req);
        }
    }
}
