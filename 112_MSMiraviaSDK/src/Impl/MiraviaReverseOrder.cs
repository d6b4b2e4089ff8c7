/*
 * Wraps the reverse-order endpoints (return updates, cancel reasons and reverse-order queries) for
 * the authorized account. Each method rejects a null request, fills a zero seller id or a blank
 * channel from the account into the request, serializes the whole request with fastJSON into one
 * parameter, and posts it with the access token. That parameter is named param0 for UpdateReturn
 * and param for the other two.
 */
using FastJSON;
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos;
using MS.Miravia.SDK.Dtos.Request.ReverseOrder;
using MS.Miravia.SDK.Dtos.Response.ReverseOrder;
using MS.Miravia.SDK.Interface;
using System;

namespace MS.Miravia.SDK.Impl
{
    /// <summary>
    /// 逆向交易类
    /// </summary>
    public class MiraviaReverseOrder : MiraviaServiceBase, IMiraviaReverseOrder
    {
        public MiraviaReverseOrder(MiraviaAccountInfo accountInfo) : base(accountInfo)
        {
        }

        /// <summary>
        /// 更新退换货
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public MiraviaResponse<MiraviaReverseOrderUpdateReturnResult> UpdateReturn(MiraviaReverseOrderUpdateReturnRequest request)
        {
            // The exception's parameter name is the request type name rather than request.
            if (request == null)
            {
                throw new ArgumentNullException("MiraviaReverseOrderUpdateReturnRequest");
            }
            //获取可选参数
            request.channel_seller_id = GetChannelSellerId(request.channel_seller_id);
            // The defaults go in before serialization so the JSON payload carries them, and the
            // caller's request keeps the filled values afterwards.
            request.channel = GetChannel(request.channel);

            var fac = new ApiUtils("arise.reverse.order.return.update", _accountInfo.AccessToken);
            fac.AddApiParameter("param0", JsonConvert(request));
            // UpdateReturn is the only method here that calls LogInfo, and it does so after param0
            // is added.
            fac.LogInfo();
            return fac.Post<MiraviaReverseOrderUpdateReturnResult>();
        }

        /// <summary>
        /// 获取取消原因
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public MiraviaResponse<MiraviaReverseOrderReasonListResult> ReasonList(MiraviaReverseOrderReasonListRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("MiraviaReverseOrderReasonListRequest");
            }
            //获取可选参数
            request.channel_seller_id = GetChannelSellerId(request.channel_seller_id);
            request.channel = GetChannel(request.channel);
            var fac = new ApiUtils("arise.reverse.order.reason.list", _accountInfo.AccessToken);
            // This endpoint takes its payload under param, not under param0 as UpdateReturn and
            // the order calls do.
            fac.AddApiParameter("param", JsonConvert(request));
            return fac.Post<MiraviaReverseOrderReasonListResult>();
        }

        /// <summary>
        /// 逆向单查询
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public MiraviaResponse<MiraviaReverseOrderQueryResult> Query(MiraviaReverseOrderQueryRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("MiraviaReverseOrderQueryRequest");
            }
            //获取可选参数
            request.channel_seller_id = GetChannelSellerId(request.channel_seller_id);
            request.channel = GetChannel(request.channel);
            var fac = new ApiUtils("arise.reverse.order.query", _accountInfo.AccessToken);
            // Same shape as ReasonList: fill the defaults, then send the whole request as one
            // param string.
            fac.AddApiParameter("param", JsonConvert(request));
            return fac.Post<MiraviaReverseOrderQueryResult>();
        }
    }
}
