/*
 * Wraps the SDK's category calls for one shop. Each method builds a new SDK client from the shop,
 * runs its call through ExcuteHelper.RetryExcute with an operation label, and maps the SDK data
 * into category, attribute, rule and brand models with CategoryMapper. The shop is fixed at
 * construction, and the client field is overwritten on every call.
 */
using JSON.GTA.Entity;
using JSON.GTA.TikTok.API.Common;
using JSON.GTA.TikTok.API.Mapper;
using JSON.GTA.TikTok.Entity;
using Ms.TikTok.Sdk.Standard;
using System.Collections.Generic;

namespace JSON.GTA.TikTok.API
{
    public class CategoryApi 
    {
        /// <summary>
        /// Reassigned at the start of every method, so the client built by one call is replaced by
        /// the next.
        /// </summary>
        CategoryAPI _categoryApi;
        public OnlineShop CurrentShop { get; }
        public CategoryApi(OnlineShop shop)
        {
            CurrentShop = shop;
        }

        public List<TikTokCategoryInfo> GetCategories()
        {
            // Building the client here lets a blank access token trigger a shop login before the
            // request is sent.
            _categoryApi = SdkTikTokLogin.CreateTikTokProduct<CategoryAPI>(CurrentShop);
            var result = ExcuteHelper.RetryExcute(x =>
              {
                  return _categoryApi.GetCategories();
              }, (object)null, "获取类目", CurrentShop);
            return CategoryMapper.ToModel(result.Data.CategoryList);
        }

        public List<TikTokCategoryAttribute> GetAttributes(string categoryId)
        {
            _categoryApi = SdkTikTokLogin.CreateTikTokProduct<CategoryAPI>(CurrentShop);
            var response = ExcuteHelper.RetryExcute(p =>
            {
                return _categoryApi.GetAttributes(p);
            }, categoryId, "获取类目属性", CurrentShop);
            // Unlike GetCategories, a null Data is turned into a null result instead of being
            // passed to the mapper.
            if (response.Data == null)
                return null;
            return CategoryMapper.ToModel(response.Data.Attributes);
        }

        public List<TikTokCategoryRule> GetCategoryRule(string categoryId)
        {
            _categoryApi = SdkTikTokLogin.CreateTikTokProduct<CategoryAPI>(CurrentShop);
            var response = ExcuteHelper.RetryExcute(q =>
            {
                return _categoryApi.GetCategoryRule(q);
            }, categoryId, "获取类目规则", CurrentShop);

            if (response.Data == null)
                return null;
            return CategoryMapper.ToModel(response.Data.CategoryRules);
        }
   
        public List<TikTokCategoryBrand> GetBrands(string categoryId)
        {
            _categoryApi = SdkTikTokLogin.CreateTikTokProduct<CategoryAPI>(CurrentShop);
            var response = ExcuteHelper.RetryExcute(r =>
            {
                return _categoryApi.GetBrands(r);
            }, categoryId, "获取品牌", CurrentShop);
            if (response.Data == null)
                return null;
            return CategoryMapper.ToModel(response.Data.BrandList);
        }
    }
}
