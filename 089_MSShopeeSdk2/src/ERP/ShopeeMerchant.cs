/*
 * Calls the merchant-level endpoints using the merchant_id given to the base constructor. Requests
 * are GETs whose query string, when there is one, comes from HttpHelper.GetUrlString. Unlike the
 * shop-level classes, each response is deserialized straight into its bare model and then wrapped
 * in a new BaseResponseModel with only response set, so the wrapper's other fields keep their
 * defaults.
 */
using MS.Shopee.Sdk2.Enum;
using MS.Shopee.Sdk2.ResponseModel;
using Newtonsoft.Json;

namespace MS.Shopee.Sdk2.ERP
{
    /// <summary>
    /// API 卖家获取合作商户店铺
    /// https://open.shopee.com/documents?module=36&type=2&id=437&version=1
    /// </summary>
    public class ShopeeMerchant: ShopeeToolBase
    {
        /// <summary>
        /// 初始化 = shopId 可以是任意值
        /// </summary>
        /// <param name="shopId"></param>
        /// <param name="accessToken"></param>
        public ShopeeMerchant(long shopId, string accessToken,long merchant_id) : base(shopId, accessToken, merchant_id, false)
        {
        }
        /// <summary>
        /// 可以查看开放平台的认证文档
        /// https://open.shopee.com/documents?module=36&type=2&id=437&version=1
        /// </summary>
        /// <returns></returns>
        public BaseResponseModel<GetShopListByMerchantRep> GetShopListByMerchant(int page_no = 1, int page_size = 100)
        {
            var requestModel = new {
                page_no = page_no,
                page_size = page_size
            };
            string urlParams = HttpHelper.GetUrlString(requestModel);
            // The type argument here is the bare model, not a BaseResponseModel, and two extra
            // flags are passed that the shop-level calls do not use.
            var response = HttpHelper.Request<GetShopListByMerchantRep>("/merchant/get_shop_list_by_merchant", urlParams, RequestMethodEnum.GET, false, true);
            return new BaseResponseModel<GetShopListByMerchantRep> { response = response };
        }

        public BaseResponseModel<GetMerchantInfoRes> GetMerchantInfo()
        {
            var response = HttpHelper.Request<GetMerchantInfoRes>("/merchant/get_merchant_info", null, RequestMethodEnum.GET, false, true);
            return new BaseResponseModel<GetMerchantInfoRes> { response = response };
        }
    }
}
