using System.Collections.Generic;

namespace MS.Miravia.SDK.Dtos.Response.WarehouseProduct
{
    /// <summary>
    /// Payload sits under "result".
    /// </summary>
    public class ScItemQueryResponse
    {
        public ScItemList result { get; set; }
    }

    /// <summary>
    /// One page of SKUs with paging counters. Counters default to 0 when missing.
    /// </summary>
    public class ScItemList
    {
        /// <summary>
        /// 返回数据列表
        /// </summary>
        public List<ScItem> data_list { get; set; }

        /// <summary>
        ///  错误码
        /// </summary>
        public string error_code { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string error_msg { get; set; }

        /// <summary>
        /// 页码
        /// </summary>
        public int page_index { get; set; }

        /// <summary>
        /// 页大小
        /// </summary>
        public int page_size { get; set; }

        /// <summary>
        /// 总数
        /// </summary>
        public int total_count { get; set; }

        /// <summary>
        /// 是否成功
        /// </summary>
        public bool success { get; set; }
    }

    /// <summary>
    /// Unlike ScItemDetail, most numbers here are non-nullable, so a missing value reads as 0 or
    /// false.
    /// </summary>
    public class ScItem
    {
        /// <summary>
        /// 关系列表
        /// </summary>
        public List<Relation> relation_list { get; set; }

        /// <summary>
        /// 扩展参数
        /// </summary>
        public string extend_fields { get; set; }

        /// <summary>
        /// 报关单价
        /// </summary>
        public decimal? customs_unit_price { get; set; }

        /// <summary>
        /// 毛重(克)
        /// </summary>
        public int? t_weight { get; set; }

        /// <summary>
        /// 净重(克)
        /// </summary>
        public int? n_weight { get; set; }

        /// <summary>
        /// 商品皮重(克)
        /// </summary>
        public int? g_weight { get; set; }

        /// <summary>
        /// 包装材料
        /// </summary>
        public string package_material { get; set; }

        /// <summary>
        /// 颜色
        /// </summary>
        public string color { get; set; }

        /// <summary>
        /// 重量(克)
        /// </summary>
        public int weight { get; set; }

        /// <summary>
        /// 高(mm)
        /// </summary>
        public int height { get; set; }

        /// <summary>
        /// 宽(mm)
        /// </summary>
        public int width { get; set; }

        /// <summary>
        /// 长(mm)
        /// </summary>
        public int length { get; set; }

        /// <summary>
        /// SKU条码
        /// </summary>
        public string whc_bar_code { get; set; }

        /// <summary>
        /// SKU编码
        /// </summary>
        public string item_code { get; set; }

        /// <summary>
        /// 类目名称
        /// </summary>
        public string category_name { get; set; }

        /// <summary>
        /// SKU类目编号
        /// </summary>
        public long category_id { get; set; }

        /// <summary>
        /// 品牌名称
        /// </summary>
        public string brand_name { get; set; }

        /// <summary>
        /// SKU品牌编号
        /// </summary>
        public long brand_id { get; set; }

        /// <summary>
        /// SKU名称
        /// </summary>
        public string title { get; set; }

        /// <summary>
        /// SKU编号
        /// </summary>
        public long sc_item_id { get; set; }

        /// <summary>
        /// 是否易吸潮
        /// </summary>
        public bool is_hygroscopic { get; set; }

        /// <summary>
        /// 是否液体
        /// </summary>
        public bool is_origion { get; set; }
    }

    /// <summary>
    /// Link between the warehouse SKU and a listing SKU.
    /// </summary>
    public class Relation
    {
        /// <summary>
        /// 信息
        /// </summary>
        public long item_id { get; set; }

        /// <summary>
        /// 绑定状态
        /// </summary>
        public string bind_status { get; set; }

        /// <summary>
        /// SKU编号
        /// </summary>
        public long sku_id { get; set; }
    }
}
