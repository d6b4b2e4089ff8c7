/*
 * Wraps the category, attribute, category-rule and brand read endpoints as one-line calls to the
 * inherited HttpGet. HttpGet adds the shop id and access token given to the constructor and
 * returns the reply as a BaseResponseModel. The methods check neither their arguments nor the
 * reply, so callers read IsSuccess and Data themselves.
 */
using Ms.TikTok.Sdk.Standard.Common;
using Ms.TikTok.Sdk.Standard.Model.Request.Product;
using Ms.TikTok.Sdk.Standard.Model.Response;
using Ms.TikTok.Sdk.Standard.Model.Response.Product;

namespace Ms.TikTok.Sdk.Standard
{
    /// <summary>
    /// 分类相关API
    /// </summary>
    public class CategoryAPI : TikTokBase
    {

        public CategoryAPI(string shopId, string accessToken) : base(shopId, accessToken)
        {

        }

        /// <summary>
        /// 3.1.分类相关api
        /// 3.1.1  获取分类列表
        /// </summary>
        public BaseResponseModel<GetCategoriesRes> GetCategories()
        {
            // An empty string is passed rather than null, because HttpGet throws
            // ArgumentNullException on a null request.
            return HttpGet<string, GetCategoriesRes>("/api/products/categories", string.Empty);
        }

        /// <summary>
        /// 3.4.属性相关
        /// 3.4.1 获取属性列表
        /// </summary>
        public BaseResponseModel<GetAttributesRes> GetAttributes(string categoryId)
        {
            // The anonymous object's property name, category_id, is the parameter name HttpGet
            // sends in the query.
            return HttpGet<dynamic, GetAttributesRes>("/api/products/attributes", new { category_id = categoryId });
        }

        /// <summary>
        /// 3.5.分类规则相关
        /// 3.5.1 获取分类规则
        /// </summary>
        public BaseResponseModel<GetCategoryRuleRes> GetCategoryRule(string categoryId)
        {
            return HttpGet<dynamic, GetCategoryRuleRes>("/api/products/categories/rules", new { category_id = categoryId });
        }

        /// <summary>
        /// 3.7.品牌相关
        /// 3.7.1 获取品牌列表
        /// </summary>
        public BaseResponseModel<GetBrandsRes> GetBrands(string categoryId)
        {
            return HttpGet<dynamic, GetBrandsRes>("/api/products/brands", new { category_id = categoryId });
        }

    }
}
