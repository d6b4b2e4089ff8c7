/*
 * Queries the category tree, a category's attribute list and the brands tied to a category through
 * three GET calls that share one pattern. Each method first replaces the request's
 * channel_seller_id and channel with the base class's GetChannelSellerId and GetChannel results.
 * It then sends channel_seller_id, channel, locale and category_id as four separate string
 * parameters rather than one JSON body. Query and QueryAttributes accept the same
 * MiraviaCategoryRequest type, so one request object can serve both.
 */
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos;
using MS.Miravia.SDK.Dtos.Request;
using MS.Miravia.SDK.Dtos.Response;
using MS.Miravia.SDK.Interface;
namespace MS.Miravia.SDK.Impl
{
    /// <summary>
    /// 类目相关接口
    /// </summary>
    public class MiraviaCategory : MiraviaServiceBase, IMiraviaCategory
    {
        public MiraviaCategory(MiraviaAccountInfo accountInfo) : base(accountInfo) { }
        /// <summary>
        /// 查询类目数据
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public MiraviaResponse<MiraviaCategoryListResult> Query(MiraviaCategoryRequest request)
        {
            // The adjusted values are written back into the request, so the parameters below use
            // them and the caller sees them after the call returns.
            request.channel_seller_id = GetChannelSellerId(request.channel_seller_id);
            request.channel = GetChannel(request.channel);
            ApiUtils api = new ApiUtils("arise.category.tree.list", _accountInfo.AccessToken);
            // All four parameters are always added, even ones left at their defaults; nothing here
            // skips empty values, and ids are turned into text with ToString.
            api.AddApiParameter("channel_seller_id", request.channel_seller_id.ToString());
            api.AddApiParameter("channel", request.channel);
            api.AddApiParameter("locale", request.locale);
            api.AddApiParameter("category_id", request.category_id.ToString());
            return api.Get<MiraviaCategoryListResult>();
        }

        /// <summary>
        /// 查询类目属性清单
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public MiraviaResponse<MiraviaCategoryAttributeResult> QueryAttributes(MiraviaCategoryRequest request)
        {
            request.channel_seller_id = GetChannelSellerId(request.channel_seller_id);
            request.channel = GetChannel(request.channel);
            // Same four parameters as the tree query; only the remote method and the result type
            // change.
            ApiUtils api = new ApiUtils("arise.category.attributes.list", _accountInfo.AccessToken);
            api.AddApiParameter("channel_seller_id", request.channel_seller_id.ToString());
            api.AddApiParameter("channel", request.channel);
            api.AddApiParameter("locale", request.locale);
            api.AddApiParameter("category_id", request.category_id.ToString());
            return api.Get<MiraviaCategoryAttributeResult>();
        }

        /// <summary>
        /// 类目关联品牌列表查询
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public MiraviaResponse<MiraviaBrandsListResult> QueryBrands(MiraviaBrandsListRequest request)
        {
            request.channel_seller_id = GetChannelSellerId(request.channel_seller_id);
            request.channel = GetChannel(request.channel);
            // Brand lookup uses its own request type but reads the same four fields in the same
            // order.
            ApiUtils api = new ApiUtils("arise.seller.brands.list", _accountInfo.AccessToken);
            api.AddApiParameter("channel_seller_id", request.channel_seller_id.ToString());
            api.AddApiParameter("channel", request.channel);
            api.AddApiParameter("locale", request.locale);
            api.AddApiParameter("category_id", request.category_id.ToString());
            return api.Get<MiraviaBrandsListResult>();
        }
    }
}
