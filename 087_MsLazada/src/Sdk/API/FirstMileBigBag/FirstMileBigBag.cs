/*
 * Wraps the first-mile big-bag logistics endpoints of the Lazada open API. Each method pairs a
 * fixed path with typed request and response models and hands them to LazadaBase. LazadaBase
 * builds the URL from the country's base address, builds parameters from the request, the path and
 * the access token, and deserializes a BaseResponseData envelope. Nine methods send GET requests
 * through HttpGetRequest and four send POST through HttpPostRequest. The boolean third argument is
 * logSuccess, not an error switch: every call here throws when the envelope reports failure. The
 * only state is what the constructor passes to the base, so the methods can be called in any
 * order.
 */
namespace Ms.Lazada.Sdk.API.FirstMileBigBag
{
    using Ms.Lazada.Sdk.Common;
    using Ms.Lazada.Sdk.Model;
    using Ms.Lazada.Sdk.Model.Request;
    using Ms.Lazada.Sdk.Model.Response;

    /// <summary>
    /// 大包相关
    /// </summary>
    public class FirstMileBigBag : LazadaBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FirstMileBigBag"/> class.
        /// </summary>
        public FirstMileBigBag(string accessToken, CountryEnum countryCode) : base(accessToken, countryCode) { }

        #endregion

        #region 大包座标收集/lazada_bigbag_commit
        /// <summary>
        /// 大包座标收集
        /// </summary>
        /// <param name="req">Ms.Lazada.Sdk.Model.Request.LazadaBigbagCommitReq</param>
        /// <returns>Ms.Lazada.Sdk.Model.Response.BaseResponseData&lt;Ms.Lazada.Sdk.Model.Response.LazadaBigbagCommitRes&gt;</returns>
        public BaseResponseData<LazadaBigbagCommitRes> LazadaBigbagCommit(LazadaBigbagCommitReq req)
        {
            // The path is appended directly to the country base URL held by LazadaBase, so it
            // keeps its leading slash.
            string apiAction = "/logistics/cnpms/bigbag/commit";

            // The true third argument only turns on logSuccess for this call. A failed commit
            // still throws from HttpGetRequest, as does every failed call in this class.
            return this.HttpGetRequest<LazadaBigbagCommitReq, LazadaBigbagCommitRes>(apiAction, req, true);
        }
        #endregion

        #region 获得大包标签lazada_bigbag_lable_get_pdf
        /// <summary>
        /// 获得大包标签
        /// </summary>
        /// <param name="req">Ms.Lazada.Sdk.Model.Request.GetBigbagPdfLableReq</param>
        public BaseResponseData<GetBigbagPdfLableRes> GetBigbagPdfLable(GetBigbagPdfLableReq req)
        {
            string apiAction = "/logistics/cnpms/bigbag/lable/getPdf";

            // Passes false for logSuccess, so a successful label fetch is handed to HttpHelper
            // without the success-logging flag. A failure still raises an Exception with the
            // server message.
            return this.HttpGetRequest<GetBigbagPdfLableReq, GetBigbagPdfLableRes>(apiAction, req, false);
        }
        #endregion

        #region 新建一个大包子包号/lazada_ldz_bag_get
        /// <summary>
        /// 新建一个大包子包号
        /// </summary>
        public BaseResponseData<GetNewBagNumberRes> GetNewBagNumber()
        {
            string apiAction = "/logistics/lzd_bag/get";

            // The endpoint takes no business parameters, so string.Empty is sent as the request.
            // It is non-null and passes the base class's null check, whereas null would throw
            // ArgumentNullException before any HTTP call.
            return this.HttpGetRequest<string, GetNewBagNumberRes>(apiAction, string.Empty, false);
        }
        #endregion

        #region Lazada大包取消Api/lazada_ldz_bigbag_cancel
        /// <summary>
        /// Lazada大包取消Api
        /// </summary>
        /// <param name="req">Ms.Lazada.Sdk.Model.Request.LazadaBigbagCancelReq</param>
        public BaseResponseData<LzdBigBagCommonResponse> LazadaBigbagCancel(LazadaBigbagCancelReq req)
        {
            string apiAction = "/logistics/cnpms/bigbag/cancel";

            // Shares LzdBigBagCommonResponse with update and account bind, so these three calls
            // return the same response shape.
            return this.HttpGetRequest<LazadaBigbagCancelReq, LzdBigBagCommonResponse>(apiAction, req, true);
        }
        #endregion

        #region 大包集货点列表/lazada_bigbag_querycollection
        /// <summary>
        /// 大包集货点列表
        /// </summary>
        /// <param name="req">Ms.Lazada.Sdk.Model.Request.BigbagCollectionPointsReq</param>
        public BaseResponseData<BigbagCollectionPointsRes> GetBigbagCollectionPoints(BigbagCollectionPointsReq req)
        {
            string apiAction = "/logistics/cnpms/bigbag/querycollection";

            // Uses the same GET helper and the same envelope as the other queries, with success
            // logging off.
            return this.HttpGetRequest<BigbagCollectionPointsReq, BigbagCollectionPointsRes>(apiAction, req, false);
        }
        #endregion

        #region Lazada大包信息修改/lazada_ldz_bigbag_update
        /// <summary>
        /// Lazada大包信息修改接口(仅支持收货信息的修改)
        /// </summary>
        /// <param name="req">Ms.Lazada.Sdk.Model.Request.LazadaBigbagUpdateReq</param>
        public BaseResponseData<LzdBigBagCommonResponse> LazadaBigbagUpdate(LazadaBigbagUpdateReq req)
        {
            string apiAction = "/logistics/cnpms/bigbag/update";

            // The request model carries the bag data to change. Like cancel, a successful reply is
            // logged.
            return this.HttpGetRequest<LazadaBigbagUpdateReq, LzdBigBagCommonResponse>(apiAction, req, true);
        }
        #endregion

        #region Lazada绑定与解绑CNPMS/lazada_seller_account_bind
        /// <summary>
        /// Lazada绑定与解绑CNPMS
        /// </summary>
        /// <param name="req">Ms.Lazada.Sdk.Model.Request.LazadaSellerAccountBindReq</param>
        public BaseResponseData<LzdBigBagCommonResponse> LazadaSellerAccountBind(LazadaSellerAccountBindReq req)
        {
            string apiAction = "/logistics/cnpms/account/bind";

            // One method serves both binding and unbinding. Which one happens is decided by the
            // contents of the request model, not by a separate path.
            return this.HttpGetRequest<LazadaSellerAccountBindReq, LzdBigBagCommonResponse>(apiAction, req, true);
        }
        #endregion

        #region 获得地址基础信息/lazada_get_address_info
        /// <summary>
        /// 获得地址基础信息
        /// </summary>
        /// <param name="req">Ms.Lazada.Sdk.Model.Request.GetAddressInformaitonReq</param>
        public BaseResponseData<GetAddressInformaitonRes> GetAddressInformaiton(GetAddressInformaitonReq req)
        {
            string apiAction = "/logistics/cnpms/address/query";

            // One of the five GET calls here that pass true for logSuccess; the others are commit,
            // cancel, update and bind.
            return this.HttpGetRequest<GetAddressInformaitonReq, GetAddressInformaitonRes>(apiAction, req, true);
        }
        #endregion

        #region 大包信息查询接口/lazada_ldz_bigbag_query
        /// <summary>
        /// 大包信息查询接口
        /// </summary>
        /// <param name="req">Ms.Lazada.Sdk.Model.Request.GetLazadaBigbagInfoReq</param>
        public BaseResponseData<GetLazadaBigbagInfoRes> GetLazadaBigbagInfo(GetLazadaBigbagInfoReq req)
        {
            string apiAction = "/logistics/cnpms/bigbag/query";

            // A null req throws ArgumentNullException in the base helper before the URL is built.
            return this.HttpGetRequest<GetLazadaBigbagInfoReq, GetLazadaBigbagInfoRes>(apiAction, req, false);
        }
        #endregion

        #region lazada包裹状态查询/get_package_status
        /// <summary>
        /// lazada包裹状态查询
        /// </summary>
        /// <param name="req">Ms.Lazada.Sdk.Model.Request.GetPackageStatusReq</param>
        public BaseResponseData<GetPackageStatusRes> GetPackageStatus(GetPackageStatusReq req)
        {
            string apiAction = "/logistics/package/query";

            // From here on the class switches to HttpPostRequest. The request model goes out in a
            // POST through the same parameter builder, and the same BaseResponseData envelope is
            // expected back.
            return this.HttpPostRequest<GetPackageStatusReq, GetPackageStatusRes>(apiAction, req, false);
        }
        #endregion

        #region 推送已打印的LAZADA大包子包编号/lazada_ldz_bag_post
        /// <summary>
        /// 推送已打印的LAZADA大包子包编号
        /// </summary>
        /// <param name="req">Ms.Lazada.Sdk.Model.Request.UploadLazadaBagNumberReq</param>
        public BaseResponseData<UploadLazadaBagNumberRes> UploadLazadaBagNumber(UploadLazadaBagNumberReq req)
        {
            string apiAction = "/logistics/lzd_bag/upload";

            // Posts bag numbers that were already printed. A non-success envelope throws, so the
            // caller sees an exception rather than a partial result.
            return this.HttpPostRequest<UploadLazadaBagNumberReq, UploadLazadaBagNumberRes>(apiAction, req, false);
        }
        #endregion

        #region 上传卖家大包子包号
        /// <summary>
        /// 上传卖家大包子包号
        /// </summary>
        /// <param name="req">Ms.Lazada.Sdk.Model.Request.UploadSellerBagNumberReq</param>
        public BaseResponseData<UploadSellerBagNumberRes> UploadSellerBagNumber(UploadSellerBagNumberReq req)
        {
            string apiAction = "/logistics/seller_bag/upload";

            // Same POST pattern as the Lazada bag upload, but on the seller_bag path with its own
            // request and response models.
            return this.HttpPostRequest<UploadSellerBagNumberReq, UploadSellerBagNumberRes>(apiAction, req, false);
        }
        #endregion

        #region 获取广发的服务速度/get_channelcode_by_firstmile-no
        /// <summary>
        /// 获取广发的服务速度
        /// </summary>
        /// <param name="req">Ms.Lazada.Sdk.Model.Request.GetChannelcodeByFirstMileNoReq</param>
        public BaseResponseData<GetChannelcodeByFirstMileNoRes> GetChannelcodeByFirstMileNo(GetChannelcodeByFirstMileNoReq req)
        {
            string apiAction = "/logistics/cngfc/fulfill/getchannelcode";

            // This path sits under cngfc rather than cnpms, but it goes through the same base URL
            // and the same envelope handling.
            return this.HttpPostRequest<GetChannelcodeByFirstMileNoReq, GetChannelcodeByFirstMileNoRes>(apiAction, req, false);
        }
        #endregion
    }
}
