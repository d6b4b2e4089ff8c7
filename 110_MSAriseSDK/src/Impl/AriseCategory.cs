/*
 * Exposes three category-side calls: child categories, category attributes and seller brands. Each
 * method builds a new ApiUtils from the endpoint name and the shared access token. It then adds
 * the same four parameters from its request and calls Get, typed to the result class the response
 * is read into. No state is kept between calls beyond the account info held by AriseServiceBase,
 * so the methods can be called in any order.
 */
using Iop.Api.Util;
using MS.Arise.SDK.Api;
using MS.Arise.SDK.Dtos;
using MS.Arise.SDK.Dtos.Request;
using MS.Arise.SDK.Dtos.Response;
using MS.Arise.SDK.Interface;

namespace MS.Arise.SDK.Impl
{
    public class AriseCategory : AriseServiceBase, IAriseCategory
    {
        public AriseCategory(AriseAccountInfo ariseAuthInfo)
            : base(ariseAuthInfo)
        { }

        public AriseResponse<AriseCategoryListResult> Query(AriseCategoryRequest request)
        {
            ApiUtils api = new ApiUtils("arise.category.tree.list", _ariseAuthInfo.AccessToken);
            // ToString turns these request values into text parameters, while channel and locale
            // are passed through unchanged.
            api.AddApiParameter("channel_seller_id", request.channel_seller_id.ToString());
            api.AddApiParameter("channel", request.channel);
            api.AddApiParameter("locale", request.locale);
            api.AddApiParameter("category_id", request.category_id.ToString());

            return api.Get<AriseCategoryListResult>();
        }
        public AriseResponse<AriseCategoryAttributeResult> QueryAttributes(AriseCategoryRequest request)
        {
            ApiUtils api = new ApiUtils("arise.category.attributes.list", _ariseAuthInfo.AccessToken);
            api.AddApiParameter("channel_seller_id", request.channel_seller_id.ToString());
            api.AddApiParameter("channel", request.channel);
            api.AddApiParameter("locale", request.locale);
            api.AddApiParameter("category_id", request.category_id.ToString());

            return api.Get<AriseCategoryAttributeResult>();
        }
        /// <summary>
        /// 品牌列表：arise.seller.brands.list
        /// </summary>
        /// <returns></returns>
        public AriseResponse<AriseBrandsListResult> QueryBrands(AriseBrandsListRequest request)
        {
            ApiUtils api = new ApiUtils("arise.seller.brands.list", _ariseAuthInfo.AccessToken);
            api.AddApiParameter("channel_seller_id", request.channel_seller_id.ToString());
            api.AddApiParameter("channel", request.channel);
            api.AddApiParameter("locale", request.locale);
            // Brands are narrowed by the same category_id parameter that the two category calls
            // send.
            api.AddApiParameter("category_id", request.category_id.ToString());

            return api.Get<AriseBrandsListResult>();
        }
    }
}
