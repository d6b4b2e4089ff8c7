/*
 * Thin client over the platform gateway: each method builds a URL from the configured host and
 * sends a typed request with the shared headers, returning the wrapped typed reply.
 */
using System.Security.Policy;
using System.Web;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Logistics.TikTok.Request;
using Garnevex.Logistics.Sdk.Logistics.TikTok.Response;

namespace Garnevex.Logistics.Sdk.Logistics.TikTok
{
    class TikTokApi : PlatformApi
    {
        /// <summary>
        /// Token and shop account are handed to the base class; every call here sends the base
        /// class's _heads.
        /// </summary>
        public TikTokApi(string token, string shopAccount) : base(token, shopAccount)
        {
            
        }

        #region 电子面单

        /// <summary>
        /// 获取运输相关文档
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ResponseResult<BaseResponseModel<GetShippingDocumentRes>> GetShippingDocument(GetShippingDocumentReq req)
        {
            // A null request is replaced by an empty one so a body is still posted.
            req = req ?? new GetShippingDocumentReq();
            var host = PlatformUtils.GetTikTokHost();
            return PlatformUtils.Post<BaseResponseModel<GetShippingDocumentRes>>($"{host}/Logistics/GetShippingDocument", req, _heads);
        }
        #endregion

        #region 履约服务

        /// <summary>
        /// 包裹发货
        /// </summary>
        /// <returns></returns>
        public ResponseResult<BaseResponseModel<ShipPackageResponse>> ShipPackage(ShipPackageRequest req)
        {
            req = req ?? new ShipPackageRequest();
            var host = PlatformUtils.GetTikTokHost();
            // Ship requests post to the fulfillment path; failed packages come back in
            // FailPackages.
            return PlatformUtils.Post<BaseResponseModel<ShipPackageResponse>>($"{host}/FulFillment/ShipPackage", req, _heads);
        }

        /// <summary>
        /// 获取包裹详情
        /// 通过此接口查询包裹的详细信息。
        /// </summary>
        /// <param name="packageId"></param>
        /// <returns></returns>
        public ResponseResult<BaseResponseModel<GetPackagDetailRes>> GetPackageDetail(string packageId)
        {
            var host = PlatformUtils.GetTikTokHost();
            // The package id travels in the query string as given, with no body.
            return PlatformUtils.Get<BaseResponseModel<GetPackagDetailRes>>($"{host}/FulFillment/GetPackageDetail?packageId=" + packageId, _heads);
        }
        #endregion

    }
}
