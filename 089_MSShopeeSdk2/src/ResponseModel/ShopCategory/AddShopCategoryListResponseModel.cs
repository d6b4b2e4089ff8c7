/*
 * Returns the integer id assigned to a newly added shop category.
 */
namespace MS.Shopee.Sdk2.ResponseModel.ShopCategory
{
    public class AddShopCategoryListResponseModel
    {
        public int shop_category_id { get; set; }  // 分组ID
    }
}
