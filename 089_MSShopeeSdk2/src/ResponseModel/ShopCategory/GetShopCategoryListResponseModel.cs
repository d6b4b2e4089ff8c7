/*
 * Models a shop-category listing: the category entries plus a total count. Each entry has status,
 * id, sort weight and name. Nothing here sorts the list by weight.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel.ShopCategory
{
    public class GetShopCategoryListResponseModel
    {
        public List<ShopCategorysModel> shop_categorys { get; set; }
        public int total_count { get; set; }  // 返回的分组总数
    }

    public class ShopCategorysModel
    {
        public string status { get; set; }  // 分组状态。枚举值为："NORMAL"， "SYSTEM"
        public int shop_category_id { get; set; }  // 商店分组的Id。
        /// <summary>
        /// A plain int defaulting to 0; ordering by weight is left to the caller.
        /// </summary>
        public int sort_weight { get; set; }  // 排序权重。   默认为 0，权重越小则越靠后。
        public string name { get; set; }  // 名称
    }
}
