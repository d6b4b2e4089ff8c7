/*
 * Wraps the Lazada order endpoints for one access token and country, both handed to LazadaBase.
 * Each method names an API path and passes a request object to the inherited HttpGet, which
 * returns the reply wrapped in a BaseResponseModel of the given response type. Single order ids
 * are wrapped in OrderIdAdapter and id arrays in OrderIdsAdapter before they are passed as that
 * request object.
 */
using Ms.Lazada.Sdk.API;
using Ms.Lazada.Sdk.Model.Request;
using Ms.Lazada.Sdk.Model.Response;
using Newtonsoft.Json;

namespace Ms.Lazada
{
    /// <summary>
    /// 订单接口
    /// </summary>
    public class LazadaOrder : LazadaBase
    {
        /// <summary>
        /// Lazada订单
        /// </summary>
        /// <param name="accessToken">应用授权码</param>
        /// <param name="countryCode">国家编码</param>
        public LazadaOrder(string accessToken, CountryEnum countryCode) : base(accessToken, countryCode)
        {
        }
        /// <summary>
        /// 通过提供的筛选参数检索订单列表
        /// </summary>
        /// <param name="model">筛选参数</param>
        /// <returns></returns>
        public BaseResponseModel<OrderResponseModel> GetOrders(OrderRequestModel model)
        {
            var ApiName = "/orders/get";
            return HttpGet<OrderRequestModel, OrderResponseModel>(ApiName, model);
        }

        /// <summary>
        /// 为多个指定订单检索订单中的商品
        /// </summary>
        /// <param name="order_ids">订单 ID</param>
        /// <returns></returns>
        public  BaseResponseModel<OrdersItemsResponseModel[]> GetMultipleOrderItems(long[] order_ids)
        {
            // A null or empty array is rejected locally with Code "fail", and no request is made.
            if (order_ids == null || order_ids.Length == 0)
            {
                 return new BaseResponseModel<OrdersItemsResponseModel[]>{ Code = "fail", Message = "请提供有效的order_ids"};
            }
            var ApiName = "/orders/items/get";
            // The ids are serialized into one JSON array string, so ids 5 and 6 become "[5,6]".
            var StrModel = new OrderIdsAdapter<string>(JsonConvert.SerializeObject(order_ids));
            return HttpGet<dynamic, OrdersItemsResponseModel[]>(ApiName, StrModel);
        }

        /// <summary>
        /// 指定订单 ID 以检索单个订单详情
        /// </summary>
        /// <param name="order_id">订单 ID</param>
        /// <returns></returns>
        public BaseResponseModel<OrderModel> GetOrder(long order_id)
        {
            var ApiName = "/order/get";
            var Model = new OrderIdAdapter<long>(order_id);
            // Same request shape as GetOrderItems; only the API path and the response type differ.
            return HttpGet<dynamic, OrderModel>(ApiName, Model);
        }

        /// <summary>
        /// 指定订单 ID 以检索订单中的单个商品
        /// </summary>
        /// <param name="order_id">订单 ID</param>
        /// <returns></returns>
        public BaseResponseModel<OrderItemsResponseModel[]> GetOrderItems(long order_id)
        {
            var ApiName = "/order/items/get";
            var Model = new OrderIdAdapter<long>(order_id);
            return HttpGet<dynamic, OrderItemsResponseModel[]>(ApiName, Model);
        }
    }
}
