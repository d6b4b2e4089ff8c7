/*
 * Holds the item ids in a shop category plus a total count. The count can exceed the ids in this
 * list.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel.ShopCategory
{
    public class GetItemsByShopCategoryResponseModel
    {
        public List<long> item_list { get; set; }
        public int total_count { get; set; }  // 符合条件的商品数量
    }
}
