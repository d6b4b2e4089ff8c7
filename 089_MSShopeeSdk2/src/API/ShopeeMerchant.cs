/*
 * Merchant-scoped client: the base receives a merchant id instead of a shop id, with the flag
 * true. Both calls use UniversalGet, which returns the endpoint's own response type rather than
 * BaseResponseModel, and pass that response to SetResponse before returning it.
 */
using MS.Shopee.Sdk2.RequestModel.Merchant;
using MS.Shopee.Sdk2.ResponseModel.Merchant;

namespace MS.Shopee.Sdk2.API
{
    public class ShopeeMerchant: ShopeeBase
    {
        public ShopeeMerchant(long merchantId, string accessToken) 
            : base(merchantId, accessToken, true)
        {
        }

        /// <summary>
        /// Get Shop List by specific Merchant
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public GetShopListByMerchantResponse GetShopListByMerchant(GetShopListByMerchantRequest req)
        {
            var response = this.UniversalGet<GetShopListByMerchantResponse>
                ("/api/v2/merchant/get_shop_list_by_merchant", req, false);

            // The same object goes to SetResponse and back to the caller; GetMerchantInfo follows
            // this pattern with no request object.
            SetResponse(response);

            return response;
        }

        /// <summary>
        /// Get Merchant Information
        /// </summary>
        /// <returns></returns>
        public GetMerchantInfoResponse GetMerchantInfo()
        {
            var response = this.UniversalGet<GetMerchantInfoResponse>
                ("/api/v2/merchant/get_merchant_info", null, false);

            SetResponse(response);

            return response;
        }
    }
}
