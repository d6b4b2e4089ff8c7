/*
 * Writes product changes for the authorized account: listing status, SKU prices, SKU stock and
 * full product edits. Every method first fills a zero seller id or a blank channel from the
 * account and writes them back into the request. It then builds a call with the access token, runs
 * LogInfo, adds the seller id and channel as strings plus a fastJSON-serialized payload, and posts
 * it. Each call returns product id info, except the status change, which returns its own result
 * type.
 */
using FastJSON;
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos;
using MS.Miravia.SDK.Dtos.Request;
using MS.Miravia.SDK.Dtos.Response;
using MS.Miravia.SDK.Interface;
using MS.Miravia.SDK.Model;

namespace MS.Miravia.SDK.Impl
{
    /// <summary>
    ///  商品更新API
    /// </summary>
    public class MiraviaProductUpdate : MiraviaServiceBase, IMiraviaProductUpdate
    {
        public MiraviaProductUpdate(MiraviaAccountInfo accountInfo) : base(accountInfo)
        {
        }

        /// <summary>
        ///  批量设置商品上下架状态
        /// </summary>
        /// <param name="request"></param>
        /// <param name="setStatusEnum"></param>
        /// <returns></returns>
        public MiraviaResponse<MiraviaSetStatusResult> SetOnline(MiraviaSetStatusRequest request, MiraviaSetStatusEnum setStatusEnum)
        {
            // Any setStatusEnum value other than Offline selects the online method.
            string apiMethod = "arise.product.online";
            if (setStatusEnum == MiraviaSetStatusEnum.Offline)
            {
                apiMethod = "arise.product.offline";
            }
            //获取可选参数
            request.channel_seller_id = GetChannelSellerId(request.channel_seller_id);
            request.channel = GetChannel(request.channel);
            // apiMethod must be settled before this line, because the method name is a constructor
            // argument.
            var fac = new ApiUtils(apiMethod, _accountInfo.AccessToken);
            fac.LogInfo();
            fac.AddApiParameter("channel_seller_id", request.channel_seller_id.ToString());
            // product_ids is serialized to one JSON string, so a whole batch of ids travels as a
            // single parameter.
            fac.AddApiParameter("product_ids", JsonConvert(request.product_ids));
            fac.AddApiParameter("channel", request.channel);
            return fac.Post<MiraviaSetStatusResult>();
        }

        /// <summary>
        /// 设置商品价格
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public MiraviaResponse<MiraviaProductIdInfo> SetPrice(MiraviaSetPriceRequest request)
        {
            //获取可选参数
            request.channel_seller_id = GetChannelSellerId(request.channel_seller_id);
            request.channel = GetChannel(request.channel);
            var fac = new ApiUtils("arise.product.price.update", _accountInfo.AccessToken);
            fac.LogInfo();
            fac.AddApiParameter("channel_seller_id", request.channel_seller_id.ToString());
            // product_id is sent as its ToString text, and the SKU prices follow as one JSON
            // string.
            fac.AddApiParameter("product_id", request.product_id.ToString());
            fac.AddApiParameter("channel", request.channel);
            fac.AddApiParameter("sku_price_model_list", JsonConvert(request.sku_price_model_list));
            return fac.Post<MiraviaProductIdInfo>();
        }

        /// <summary>
        /// 设置商品库存
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public MiraviaResponse<MiraviaProductIdInfo> SetStock(MiraviaSetStockRequest request)
        {
            //获取可选参数
            request.channel_seller_id = GetChannelSellerId(request.channel_seller_id);
            request.channel = GetChannel(request.channel);
            var fac = new ApiUtils("arise.product.stock.update", _accountInfo.AccessToken);
            fac.LogInfo();
            fac.AddApiParameter("channel_seller_id", request.channel_seller_id.ToString());
            fac.AddApiParameter("product_id", request.product_id.ToString());
            fac.AddApiParameter("channel", request.channel);
            // The stock list is read from MiraviaSkuStockListModel but sent under the name
            // sku_stock_model_list.
            fac.AddApiParameter("sku_stock_model_list", JsonConvert(request.MiraviaSkuStockListModel));
            return fac.Post<MiraviaProductIdInfo>();
        }

        /// <summary>
        ///  商品编辑-编辑商品全部信息
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public MiraviaResponse<MiraviaProductIdInfo> Update(MiraviaUpdateRequest request)
        {
            //获取可选参数
            request.channel_seller_id = GetChannelSellerId(request.channel_seller_id);
            request.channel = GetChannel(request.channel);
            var fac = new ApiUtils("arise.product.update", _accountInfo.AccessToken);
            fac.LogInfo();
            fac.AddApiParameter("channel_seller_id", request.channel_seller_id.ToString());
            fac.AddApiParameter("channel", request.channel);
            // No separate product_id parameter is added here, so any id travels inside the
            // serialized product.
            fac.AddApiParameter("product", JsonConvert(request.product));
            return fac.Post<MiraviaProductIdInfo>();
        }
    }
}
