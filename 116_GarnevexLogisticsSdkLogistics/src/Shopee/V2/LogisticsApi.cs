/*
 * Client for the Shopee V2 logistics endpoints. Each method builds its URL from
 * PlatformUtils.GetShopeeHost() plus a fixed /v2/Logistics path and passes the _heads inherited
 * from PlatformApi. The two parameterless lookups and GetShippingParameter use PlatformUtils.Get,
 * and every method that takes a request model sends it with PlatformUtils.Post. Nothing is checked
 * or retried here; the typed ResponseResult goes straight back to the caller.
 */
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Request.Logistics;
using Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Response;
using Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Response.Logistics;

namespace Garnevex.Logistics.Sdk.Logistics.Shopee.V2
{
    internal class LogisticsApi : PlatformApi
    {
        /// <summary>
        /// Both values go to PlatformApi. This class declares no state of its own and reads _heads
        /// from its base on every call.
        /// </summary>
        public LogisticsApi(string token, string shopAccount) : base(token, shopAccount)
        {
        }

        /// <summary>
        /// 获取物流渠道列表
        /// </summary>
        /// <returns></returns>
        public ResponseResult<BaseResponse<LogisticResponse>> GetChannelList()
        {
            // Takes no arguments, so _heads is the only per-shop input to this request.
            return PlatformUtils.Get<BaseResponse<LogisticResponse>>(PlatformUtils.GetShopeeHost() + "/v2/Logistics/GetChannelList", _heads);
        }

        /// <summary>
        /// 获取物流信息
        /// </summary>
        /// <param name="ordersn"></param>
        /// <returns></returns>
        public ResponseResult<BaseResponse<LogisticInfoResponse>> GetShippingParameter(string ordersn)
        {
            // The order number is appended to the query string rather than sent in a body; for
            // example, ordersn ABC gives .../GetShippingParameter?ordersn=ABC.
            return PlatformUtils.Get<BaseResponse<LogisticInfoResponse>>(PlatformUtils.GetShopeeHost() + "/v2/Logistics/GetShippingParameter?ordersn="+ ordersn, _heads);
        }

        /// <summary>
        /// 获取物流单号时需要，用于获取物流追踪信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ResponseResult<BaseResponse<GetTrackingInfoResponse>> GetTrackingInfo(GetTrackingInfoRequest model)
        {
            // The model is sent as the POST body, and the reply is read as
            // BaseResponse<GetTrackingInfoResponse>.
            return PlatformUtils.Post<BaseResponse<GetTrackingInfoResponse>>(PlatformUtils.GetShopeeHost() + "/v2/Logistics/GetTrackingInfo", model, _heads);
        }

        /// <summary>
        /// 获取出货单物流单号
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ResponseResult<BaseResponse<GetTrackingNumberResponse>> GetTrackingNumber(GetTrackingNumberRequest model)
        {
            return PlatformUtils.Post<BaseResponse<GetTrackingNumberResponse>>(PlatformUtils.GetShopeeHost() + "/v2/Logistics/GetTrackingNumber", model, _heads);
        }

        /// <summary>
        /// 读取地址
        /// </summary>
        /// <returns></returns>
        public ResponseResult<BaseResponse<AddressResponse>> GetAddressList()
        {
            // Like GetChannelList, this takes no arguments and relies only on _heads to select the
            // shop.
            return PlatformUtils.Get<BaseResponse<AddressResponse>>(PlatformUtils.GetShopeeHost() + "/v2/Logistics/GetAddressList", _heads);
        }

        /// <summary>
        /// 调用此接口申请物流配送服务
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ResponseResult<BaseResponse<object>> ShipOrder(ShipOrderRequest req)
        {
            // The reply's data part is deserialized as object, so callers get no typed model back
            // from shipping an order.
            return PlatformUtils.Post<BaseResponse<object>>(PlatformUtils.GetShopeeHost() + "/v2/Logistics/ShipOrder", req, _heads);
        }

        /// <summary>
        /// 批量获取运单号创建状态
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ResponseResult<BaseResponse<ShippingInfoResponse>> GetShippingDocumentInfo(GetShippingDocumentInfoRequest model)
        {
            return PlatformUtils.Post<BaseResponse<ShippingInfoResponse>>(PlatformUtils.GetShopeeHost() + "/v2/Logistics/GetShippingDocumentInfo", model, _heads);
        }

        /// <summary>
        /// 获取出货单需要的参数和可选配置
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ResponseResult<GetShippingDocumentParameterResonse> GetShippingDocumentParameter(GetShippingDocumentParameterRequest model)
        {
            // This method and the next two deserialize straight into their response types without
            // the BaseResponse<T> wrapper, so callers read results from those types' own fields.
            return PlatformUtils.Post<GetShippingDocumentParameterResonse>(PlatformUtils.GetShopeeHost() + "/v2/Logistics/GetShippingDocumentParameter", model, _heads);
        }

        /// <summary>
        /// 批量创建运单号
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ResponseResult<CreateShippingDocumentResponse> CreateShippingDocument(CreateShippingDocumentRequest model)
        {
            return PlatformUtils.Post<CreateShippingDocumentResponse>(PlatformUtils.GetShopeeHost() + "/v2/Logistics/CreateShippingDocument", model, _heads);
        }

        /// <summary>
        /// 批量获取运单地址
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ResponseResult<GetShippingDocumentResultResponse> GetShippingDocumentResult(GetShippingDocumentResultRequest model)
        {
            // Also unwrapped; compare DownloadShippingDocument below, which returns its data
            // inside BaseResponse<GetAirwayBillSingleResponse>.
            return PlatformUtils.Post<GetShippingDocumentResultResponse>(PlatformUtils.GetShopeeHost() + "/v2/Logistics/GetShippingDocumentResult", model, _heads);
        }

        /// <summary>
        /// 批量获取运单地址（支持指定运单类型，如需获取多种类型可传递单号和数组）
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ResponseResult<BaseResponse<GetAirwayBillSingleResponse>> DownloadShippingDocument(DownloadShippingDocumentRequest model)
        {
            // Wrapped in BaseResponse, unlike the three methods above.
            return PlatformUtils.Post<BaseResponse<GetAirwayBillSingleResponse>>(PlatformUtils.GetShopeeHost() + "/v2/Logistics/DownloadShippingDocument", model, _heads);
        }
    }
}
