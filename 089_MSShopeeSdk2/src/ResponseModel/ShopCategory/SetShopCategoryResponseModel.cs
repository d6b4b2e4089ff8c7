/*
 * Models the result of adding items to a shop category. It carries the category id, the item count
 * afterwards and the items that were not added. Each failed item has its id, an error key and a
 * message.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel.ShopCategory
{
    public class AddItemsForShopCategoryResponseModel
    {
        public int shop_category_id { get; set; }  // 分组ID
        public int current_count { get; set; }  // 分组中的商品数目
        /// <summary>
        /// May be null or empty when every item was added; current_count is the only success
        /// figure.
        /// </summary>
        public List<Invalid_item_id_list> invalid_item_id_list { get; set; }
    }
    public class Invalid_item_id_list
    {
        public long item_id { get; set; }  // 未添加成功的商品ID
        public string fail_error { get; set; }  // 未添加成功的errcode：sip_shop_peer_followed             同一跨境商品被多个本土店铺添加到不同本土店铺分组。多个本土店铺通过跨境主店铺获取本土分组无法确定商品应添加至哪个本土分组，则提示该报错。
        public string fail_message { get; set; }  // 未添加成功的商品ID的最后一级失败原因
    }
}
