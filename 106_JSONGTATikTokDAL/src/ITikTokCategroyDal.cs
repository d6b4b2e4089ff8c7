/*
 * Contract for the stored category list: checking whether any category exists, saving a list, and
 * reading all categories or those matching ids or display names.
 */
using JSON.GTA.TikTok.Entity;

namespace JSON.GTA.TikTok.DAL
{
    public interface ITikTokCategroyDal
    {
        bool CheckIsExistCagetory();
        void SaveProductCategory(TikTokCategoryInfo[] categoryList);
        TikTokCategoryInfo[] SelectProductCategory();

        TikTokCategoryInfo[] SelectProductCategoryId(params string[] categoryId);

        TikTokCategoryInfo[] SelectProductCategoryNames(params string[] categoryName);

        TikTokCategoryInfo[] SelectProductCategoryName(string name);
    }
}
