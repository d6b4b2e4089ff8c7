/*
 * Names a shop category and the item ids to add to it.
 */
namespace MS.Shopee.Sdk2.RequestModel.ShopCategory
{
    public class AddItemListRequest
    {
        public int shop_category_id { get; set; }
        public long[] items { get; set; }
    }
}
