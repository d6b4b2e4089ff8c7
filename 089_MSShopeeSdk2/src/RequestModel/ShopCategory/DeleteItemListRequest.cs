/*
 * Names a shop category and the item ids to remove from it.
 */
namespace MS.Shopee.Sdk2.RequestModel.ShopCategory
{
    public class DeleteItemListRequest
    {
        public int shop_category_id { get; set; }
        public long[] items { get; set; }
    }
}
