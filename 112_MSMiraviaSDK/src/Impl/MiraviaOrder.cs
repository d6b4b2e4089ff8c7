/*
 * Wraps the order endpoints (list, detail and memo) for the authorized account held by the base
 * class. Each call rejects a null request, fills a zero seller id or a blank open_channel from the
 * account, serializes the whole request with fastJSON into a single param0 parameter, and posts it
 * with the account's access token. The defaults are written into the caller's request object, so
 * it reads back changed after the call.
 */
using FastJSON;
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos;
using MS.Miravia.SDK.Dtos.Request.Order;
using MS.Miravia.SDK.Dtos.Response.Order;
using MS.Miravia.SDK.Interface;
using System;

namespace MS.Miravia.SDK.Impl
{
    /// <summary>
    /// 买家订单API
    /// </summary> 
    public class MiraviaOrder : MiraviaServiceBase, IMiraviaOrder
    {
        public MiraviaOrder(MiraviaAccountInfo accountInfo) : base(accountInfo)
        {
        }

        /// <summary>
        /// 获取订单列表
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public MiraviaResponse<MiraviaOrderQueryListResult> QueryList(MiraviaOrderQueryListRequest request)
        {
            // A null request throws ArgumentNullException, and its parameter name is the request
            // type name.
            if (request == null)
            {
                throw new ArgumentNullException("MiraviaOrderQueryListRequest");
            }
            //获取可选参数
            request.channel_seller_id = GetChannelSellerId(request.channel_seller_id);
            // The defaults must be filled before the serialization step below, or param0 would
            // carry a seller id of 0 and no channel.
            request.open_channel = GetChannel(request.open_channel);

            var fac = new ApiUtils("arise.order.list.query", _accountInfo.AccessToken);
            // The whole request goes into one JSON string rather than into separate named
            // parameters.
            fac.AddApiParameter("param0", JsonConvert(request));
            return fac.Post<MiraviaOrderQueryListResult>();

        }

        /// <summary>
        /// 获取订单详情
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public MiraviaResponse<MiraviaOrderQueryDetailResult> QueryDetail(MiraviaOrderQueryDetailRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("MiraviaOrderQueryDetailRequest");
            }
            //获取可选参数
            request.channel_seller_id = GetChannelSellerId(request.channel_seller_id);
            request.open_channel = GetChannel(request.open_channel);

            var fac = new ApiUtils("arise.order.detail.query", _accountInfo.AccessToken);
            fac.AddApiParameter("param0", JsonConvert(request));
            return fac.Post<MiraviaOrderQueryDetailResult>();
        }

        /// <summary>
        /// 设置订单备注
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public MiraviaResponse<MiraviaOrderSetMemoResult> SetMemo(MiraviaOrderSetMemoRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("MiraviaOrderSetMemoRequest");
            }
            //获取可选参数
            request.channel_seller_id = GetChannelSellerId(request.channel_seller_id);
            request.open_channel = GetChannel(request.open_channel);
            
            var fac = new ApiUtils("arise.order.memo.set", _accountInfo.AccessToken);
            fac.AddApiParameter("param0", JsonConvert(request));
            // Of the three order calls, only SetMemo invokes LogInfo, and it does so after param0
            // is set.
            fac.LogInfo();
            return fac.Post<MiraviaOrderSetMemoResult>();
        }
    }
}
