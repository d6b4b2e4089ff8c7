/*
 * Wraps three Lazada shipment and fulfillment endpoints as thin typed calls. Each method joins the
 * host from PlatformUtils.GetLazadaHost with a fixed path, then hands the URL, the request model
 * and the shared token to PlatformUtils.Request, which returns the typed ResponseResult. The class
 * holds no state but the token, so one instance serves every call for that token.
 */
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Logistics.Lazada.Request;
using Garnevex.Logistics.Sdk.Logistics.Lazada.Response;


namespace Garnevex.Logistics.Sdk.Logistics.Lazada
{
    internal class LazadaApi
    {
        public LazadaApi(string token)
        {
            _token = token;
        }


        /// <summary>
        /// 标记包裹状态为已打包
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        internal ResponseResult<BaseResponseModel<OrderPackResponseModel>> SetStatusToPackedByMarketplace(OrderPackRequestApiModel model)
        {
            // Marks the package as packed; the response is unwrapped through BaseResponseModel.
            return PlatformUtils.Request<BaseResponseModel<OrderPackResponseModel>>(PlatformUtils.GetLazadaHost() + "/Shipment/SetStatusToPackedByMarketplace", model, _token);
        }

        /// <summary>
        /// Fulfillment
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        internal ResponseResult<BaseResultData<OrderFulfillPackResModel>> OrderFulfillPack(OrderFulfillPackReqApiModel model)
        {
            // Unlike its neighbours, this result is typed as BaseResultData rather than
            // BaseResponseModel.
            return PlatformUtils.Request<BaseResultData<OrderFulfillPackResModel>>(PlatformUtils.GetLazadaHost() + "/Fulfillment/OrderFulfillPack", model, _token);
        }

        /// <summary>
        /// 获取面单
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        internal ResponseResult<BaseResponseModel<OrderDocumentResponseModel>> OrderDocument(OrderDocumentRequestApiModel model)
        {
            // Fetches the shipping label document for the order.
            return PlatformUtils.Request<BaseResponseModel<OrderDocumentResponseModel>>(PlatformUtils.GetLazadaHost() + "/Shipment/OrderDocument", model, _token);
        }

        /// <summary>
        /// Set once in the constructor and sent with every request.
        /// </summary>
        private readonly string _token;
    }
}
