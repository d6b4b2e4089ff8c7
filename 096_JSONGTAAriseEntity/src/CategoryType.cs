/*
 * Tells a shop's own category list apart from the list of all platform categories.
 */
namespace JSON.GTA.Arise.Entity
{
    public enum CategoryType
    {
        ShopCategory,//店铺分类
        AllCategory//平台所有分类
    }
}
