/*
 * Wraps package fulfillment calls: marking a package shipped, fetching its shipping document, and
 * reading, changing or detailing its shipping info. Request models are posted as bodies, or turned
 * into query strings for GETs. The two package-id lookups wrap the id in an anonymous object, so
 * HttpGet sends it as package_id.
 */
using Ms.TikTok.Sdk.Standard;
using Ms.TikTok.Sdk.Standard.Common;
using Ms.TikTok.Sdk.Standard.Model.Response;
using Ms.TikTok.Sdk.Standard.Model.Request.Fulfillment;
using Ms.TikTok.Sdk.Standard.Model.Response.Fulfillment;

namespace RenvaTec.TikTok.Sdk.Standard
{
    /// <summary>
    /// 发货相关的API
    /// </summary>
    public class FulFillmentAPI : TikTokBase
    {
        public FulFillmentAPI(string shopId, string accessToken)
            : base(shopId, accessToken)
        {

        }

        /// <summary>
        /// 3.12 发货包裹
        /// </summary>
        public BaseResponseModel<ShipPackageResponse> ShipPackage(ShipPackageRequest model)
        {
            return HttpPost<ShipPackageRequest, ShipPackageResponse>("/api/fulfillment/rts", model);
        }


        /// <summary>
        /// 3.13 获取面单
        /// </summary>
        public BaseResponseModel<GetPackageShippingDocumentRes> GetPackageShippingDocument(GetPackageShippingDocumentReq model)
        {
            return HttpGet<GetPackageShippingDocumentReq, GetPackageShippingDocumentRes>("/api/fulfillment/shipping_document", model);
        }

        /// <summary>
        /// 3.14 查询包裹配送方式
        /// </summary>
        public BaseResponseModel<GetPackageShippingInfoRes> GetPackageShippingInfo(string package_id) {
            // A null package_id is not caught here, because the anonymous object itself is
            // non-null and HttpGet's null guard still passes.
            return HttpGet<dynamic, GetPackageShippingInfoRes>("/api/fulfillment/shipping_info", new { package_id = package_id });
        }

        /// <summary>
        /// 2.7 修改包裹配送方式
        /// </summary>
        public BaseResponseModel<UpdatePackageShippingInfoRes> UpdatePackageShippingInfo(UpdatePackageShippingInfoReq model) {
            // Changing the shipping method is a POST with the model as its body, even though
            // reading the shipping info is a GET.
            return HttpPost<UpdatePackageShippingInfoReq, UpdatePackageShippingInfoRes>("/api/fulfillment/shipping_info/update", model);
        }

        /// <summary>
        /// 2.8 查询包裹详情
        /// </summary>
        public BaseResponseModel<GetPackagDetailRes> GetPackageDetail(string package_id) {
            // The package id is taken as a string here, as in GetPackageShippingInfo; both go out
            // as the same query key.
            return HttpGet<dynamic, GetPackagDetailRes>("/api/fulfillment/detail", new { package_id = package_id });
        }
    }
}
