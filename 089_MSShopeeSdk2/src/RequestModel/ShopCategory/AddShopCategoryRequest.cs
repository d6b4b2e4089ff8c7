/*
 * Names a new shop category with an int sort weight.
 */
namespace MS.Shopee.Sdk2.RequestModel.ShopCategory
{
    public class AddShopCategoryRequest
    {
        public string name { get; set; }
        public int sort_weight { get; set; }
    }
}
