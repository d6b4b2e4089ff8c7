/*
 * Reads account-level data for the seller behind the access token: shop metrics and account
 * information. Each is a parameterless GET through LazadaBase.HttpGet with its default flags.
 */
namespace Ms.Lazada.Sdk.API.Shop
{
    using Ms.Lazada.Sdk.Common;
    using Ms.Lazada.Sdk.Model;
    using Ms.Lazada.Sdk.Model.Request;
    using Ms.Lazada.Sdk.Model.Response;
    using SellerInfo = Ms.Lazada.Sdk.Model.Response.SellerInfo;

    /// <summary>
    /// LazadaSeller
    /// </summary>
    public class LazadaSeller : LazadaBase
    {
        /// <summary>
        /// Seller构造函数
        /// </summary>
        /// <param name="accessToken">访问token</param>
        /// <param name="countryCode">国家区域</param>
        public LazadaSeller(string accessToken, CountryEnum countryCode) : base(accessToken, countryCode) { }

        /// <summary>
        /// 获取指定店铺指标
        /// </summary>
        /// <returns></returns>
        public BaseResponseModel<SellerMetricsInfo> GetSellerMetricsById()
        {
            string apiAction = "/seller/metrics/get";

            // string.Empty is passed as the request because the call needs only the token.
            // HttpGet's defaults apply, so a failed reply throws and success is not logged.
            return this.HttpGet<string, SellerMetricsInfo>(apiAction, string.Empty);
        }

        /// <summary>
        /// 拉取账户信息
        /// </summary>
        /// <returns></returns>
        public BaseResponseModel<SellerInfo> GetSeller()
        {
            string apiAction = "/seller/get";

            // SellerInfo resolves to the response model through the alias at the top of the file.
            return this.HttpGet<string, SellerInfo>(apiAction, string.Empty);
        }
    }
}
