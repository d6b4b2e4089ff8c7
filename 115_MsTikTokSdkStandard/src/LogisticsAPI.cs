/*
 * Groups the logistics endpoints for delivery options, tracking updates, shipping documents,
 * providers, shipping info and warehouses as one-line calls on TikTokBase. A method that takes a
 * request model either posts it as a body or, for a GET, has HttpGet turn it into query
 * parameters. Parameterless GETs pass an empty string, and every call uses the shop id and token
 * given to the constructor.
 */
using Ms.TikTok.Sdk.Standard.Common;
using Ms.TikTok.Sdk.Standard.Model.Response;
using Ms.TikTok.Sdk.Standard.Model.Request.Logistics;
using Ms.TikTok.Sdk.Standard.Model.Response.Logistics;

namespace Ms.TikTok.Sdk.Standard
{
    public class LogisticsAPI : TikTokBase
    {
        public LogisticsAPI(string shopId, string accessToken)
            : base(shopId, accessToken)
        {

        }

        #region Logistics
        /// <summary>
        /// 4.1 获取店铺物流服务
        /// </summary>
        public BaseResponseModel<GetSubscribedDeliveryOptionsRes> GetSubscribedDeliveryOptions(GetSubscribedDeliveryOptionsReq model)
        {
            return HttpPost<GetSubscribedDeliveryOptionsReq, GetSubscribedDeliveryOptionsRes>("/api/logistics/get_subscribed_deliveryoptions", model);
        }

        /// <summary>
        /// 4.3 更新物流信息
        /// </summary>
        public BaseResponseModel<object> UpdateShippingInfo(UpdateShippingInfoReq model)
        {
            // Data is typed object, so callers get no typed payload and should judge the outcome
            // by Code or IsSuccess.
            return HttpPost<UpdateShippingInfoReq, object>("/api/logistics/tracking", model);
        }

        /// <summary>
        /// 4.4 获取面单
        /// </summary>
        public BaseResponseModel<GetShippingDocumentRes> GetShippingDocument(GetShippingDocumentReq model)
        {
            // This GET sends the model's properties as query parameters rather than as a body.
            return HttpGet<GetShippingDocumentReq, GetShippingDocumentRes>("/api/logistics/shipping_document", model);
        }

        /// <summary>
        /// 4.6 获取物流商
        /// </summary>
        public BaseResponseModel<GetShippingProviderRes> GetShippingProvider()
        {
            // An empty string is passed instead of null so that HttpGet's null-request guard does
            // not throw.
            return HttpGet<string, GetShippingProviderRes>("/api/logistics/shipping_providers", string.Empty);
        }

        /// <summary>
        /// 5.5 获取物流信息
        /// </summary>
        public BaseResponseModel<GetShippingInfoRes> GetShippingInfo(GetShippingInfoReq model)
        {
            return HttpGet<GetShippingInfoReq, GetShippingInfoRes>("/api/logistics/ship/get", model);
        }

        /// <summary>
        /// 5.6 获取仓库列表
        /// </summary>
        public BaseResponseModel<GetWarehouseListRes> GetWarehouseList()
        {
            return HttpGet<string, GetWarehouseListRes>("/api/logistics/get_warehouse_list", string.Empty);
        }

        #endregion

    }
}
