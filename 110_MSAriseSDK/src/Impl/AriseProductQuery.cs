/*
 * Offers two Query overloads, chosen at compile time by argument type. The single-product lookup
 * sends flat parameters through Get. The paged listing serializes the whole page request into
 * request_param and uses Post. Both use the shared access token.
 */
using Iop.Api.Util;
using MS.Arise.SDK.Api;
using MS.Arise.SDK.Dtos;
using MS.Arise.SDK.Dtos.Request;
using MS.Arise.SDK.Interface;
using MS.Arise.SDK.Product;

namespace MS.Arise.SDK.Impl
{
    public class AriseProductQuery : AriseServiceBase, IAriseProductQuery
    {
        public AriseProductQuery(AriseAccountInfo ariseAuthInfo)
            : base(ariseAuthInfo)
        { }
        /// <summary>
        /// 查询单个商品：arise.product.query
        /// </summary>
        /// <param name="ariseQueryRequest"></param>
        public AriseResponse<AriseProduct> Query(AriseQueryRequest ariseQueryRequest)
        {
            ApiUtils api = new ApiUtils("arise.product.query", _ariseAuthInfo.AccessToken);
            api.AddApiParameter("channel_seller_id", ariseQueryRequest.channel_seller_id.ToString());
            api.AddApiParameter("product_id", ariseQueryRequest.product_id.ToString());
            api.AddApiParameter("channel", ariseQueryRequest.channel);

            return api.Get<AriseProduct>();
        }

        /// <summary>
        /// 获取多个商品：arise.products.list
        /// </summary>
        /// <param name="ariseQueryPageRequest"></param>
        /// <returns></returns>
        public AriseResponse<AriseProductPageInfo> Query(AriseQueryPageRequest ariseQueryPageRequest)
        {
            ApiUtils api = new ApiUtils("arise.products.list", _ariseAuthInfo.AccessToken);
            // Every public property of the page request becomes part of this one JSON string, so
            // new fields on the request are sent without changing this method.
            api.AddApiParameter("request_param", JsonConvert(ariseQueryPageRequest));
            return api.Post<AriseProductPageInfo>();
        }
    }
}
