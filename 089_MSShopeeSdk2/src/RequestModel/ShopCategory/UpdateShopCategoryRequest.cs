/*
 * Reuses the response type's members unchanged, so any edit to ShopCategorysModel also changes
 * this request.
 */
using MS.Shopee.Sdk2.ResponseModel.ShopCategory;

namespace MS.Shopee.Sdk2.RequestModel.ShopCategory
{
    public class UpdateShopCategoryRequest:ShopCategorysModel
    {
    }
}
