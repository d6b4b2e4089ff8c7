/*
 * Covers reverse-order endpoints: return details, history, reasons, the seller's return list,
 * cancellation decisions, cancel validation and confirming a returned parcel. Most methods call
 * LazadaBase.HttpGet with errorThrow set to true and read a BaseResponseModel envelope, so a
 * failed reply throws. GetReverseOrdersForSeller instead uses HttpGetRequest and BaseResponseData.
 * Methods taking a single id wrap it in an anonymous object, so the parameter builder receives an
 * object just as it does with the request classes.
 */
using Ms.Lazada.Sdk.Common;
using Ms.Lazada.Sdk.Model;
using Ms.Lazada.Sdk.Model.Request;
using Ms.Lazada.Sdk.Model.Response;

namespace Ms.Lazada.Sdk.API.Order
{
    /// <summary>
    /// 订单逆向相关操作
    /// </summary>
    public class OrderReturnAndRefund : LazadaBase
    {
        #region 构造函数
        /// <summary>
        /// 初始化新实例
        /// </summary>
        /// <param name="accessToken">访问token</param>
        /// <param name="countryCode">国家区域</param>
        public OrderReturnAndRefund(string accessToken, CountryEnum countryCode) : base(accessToken, countryCode) { }
        #endregion

        #region 获取逆向物流订单详情
        /// <summary>
        /// 获取逆向物流订单详情
        /// 目前此接口不支持马来西亚、孟加拉、以及印度站点的店铺
        /// </summary>
        /// <param name="reverse_order_id">getReverseOrdersForSeller接口返回的RORequestId</param>
        /// <returns></returns>
        public BaseResponseModel<GetReverseOrderDetailRes> GetReverseOrderDetail(long reverse_order_id)
        {
            string apiAction = "/order/reverse/return/detail/list";
            // new { reverse_order_id } names its property after the variable, so the object passed
            // on has a member called reverse_order_id. Renaming the method parameter changes that
            // member name.
            return this.HttpGet<object, GetReverseOrderDetailRes>(apiAction, new { reverse_order_id }, true);
        }
        #endregion

        #region 获取逆向物流订单历史操作记录
        /// <summary>
        /// 获取逆向物流订单历史操作记录
        /// 目前此接口不支持马来西亚、孟加拉、以及印度站点的店铺
        /// </summary>
        /// <param name="req">GetReverseOrderHistoryListReq</param>
        /// <returns></returns>
        public BaseResponseModel<GetReverseOrderHistoryListRes> GetReverseOrderHistoryList(GetReverseOrderHistoryListReq req)
        {
            string apiAction = "/order/reverse/return/history/list";
            // errorThrow is true, so an unsuccessful history lookup surfaces as an Exception
            // rather than a failed envelope.
            return this.HttpGet<GetReverseOrderHistoryListReq, GetReverseOrderHistoryListRes>(apiAction, req, true);
        }
        #endregion

        #region 获取逆向订单退款/退货原因
        /// <summary>
        /// 获取逆向订单退款/退货原因
        /// 目前此接口不支持马来西亚、孟加拉、以及印度站点的店铺
        /// </summary>
        /// <param name="reverse_order_line_id">getReverseOrdersForSeller接口返回的RORequestItemID</param>
        public BaseResponseModel<GetReverseOrderReasonListRes[]> GetReverseOrderReasonList(long reverse_order_line_id)
        {
            string apiAction = "/order/reverse/reason/list";
            // The reply data is an array with one GetReverseOrderReasonListRes per entry. The same
            // anonymous-object pattern carries reverse_order_line_id.
            return this.HttpGet<object, GetReverseOrderReasonListRes[]>(apiAction, new { reverse_order_line_id }, true);
        }
        #endregion

        #region 获取指定卖家的退货单列表
        /// <summary>
        /// 获取指定卖家的退货单列表
        /// </summary>
        /// <param name="req">GetReverseOrdersForSellerReq</param>
        /// <returns>GetReverseOrdersForSellerRes.</returns>
        public BaseResponseData<GetReverseOrdersForSellerRes> GetReverseOrdersForSeller(GetReverseOrdersForSellerReq req)
        {
            string apiAction = "/reverse/getreverseordersforseller";
            // Here the false third argument is logSuccess, not errorThrow. HttpGetRequest throws
            // on failure either way.
            return this.HttpGetRequest<GetReverseOrdersForSellerReq, GetReverseOrdersForSellerRes>(apiAction, req, false);
        }
        #endregion

        #region 同意、拒绝卖家发起的取消逆向订单请求
        /// <summary>
        /// 同意/拒绝卖家发起的取消逆向订单请求
        /// </summary>
        /// <param name="req">InitReverseOrderCancelDecideReq</param>
        /// <returns>object.</returns>
        public BaseResponseModel<object> InitReverseOrderCancelDecide(InitReverseOrderCancelDecideReq req)
        {
            string apiAction = "/order/reverse/cancel/seller/decide";
            // The data type is object, so Json.NET leaves the reply data untyped (a JObject when
            // it is a JSON object).
            return this.HttpGet<InitReverseOrderCancelDecideReq, object>(apiAction, req, true);
        }

        #endregion

        #region 验证订单是否支持取消
        /// <summary>
        /// 验证订单是否支持取消
        /// 此接口目前也支持以下国家，马来西亚、孟加拉、以及印度
        /// </summary>
        /// <param name="req">OrderCancelValidateReq</param>
        /// <returns></returns>
        public BaseResponseModel<OrderCancelValidateRes> OrderCancelValidate(OrderCancelValidateReq req)
        {
            string apiAction = "/order/reverse/cancel/validate";
            // Sent as GET with the request model's members as parameters. A rejected validation
            // comes back as an exception, not as IsSuccess false.
            return this.HttpGet<OrderCancelValidateReq, OrderCancelValidateRes>(apiAction, req, true);
        }
        #endregion

        #region 确认收到消费者退回的包裹
        /// <summary>
        /// 确认收到消费者退回的包裹
        /// 目前此接口不支持马来西亚、孟加拉、以及印度站点的店铺
        /// </summary>
        /// <param name="req">ReverseOrderReturnUpdateReq</param>
        /// <returns>ReverseOrderReturnUpdateRes</returns>
        public BaseResponseModel<ReverseOrderReturnUpdateRes> ReverseOrderReturnUpdate(ReverseOrderReturnUpdateReq req)
        {
            string apiAction = "/order/reverse/return/update";
            // Follows the same HttpGet pattern with errorThrow true, typed to
            // ReverseOrderReturnUpdateRes.
            return this.HttpGet<ReverseOrderReturnUpdateReq, ReverseOrderReturnUpdateRes>(apiAction, req, true);
        }
        #endregion

    }
}
