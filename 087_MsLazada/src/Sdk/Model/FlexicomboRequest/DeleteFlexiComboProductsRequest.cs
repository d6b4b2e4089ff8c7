using System.Collections.Generic;

namespace Ms.Lazada.Sdk.Model.FlexicomboRequest
{
    /// <summary>
    /// 套餐组合活动删除组合商品
    /// </summary>
    public class DeleteFlexiComboProductsRequest
    {
        /// <summary>
        /// 组合活动ID
        /// </summary>
        public long id { get; set; }

        /// <summary>
        /// 套餐商品的SKU数据集合
        /// </summary>
        public List<long> sku_ids { get; set; }
    }
}
