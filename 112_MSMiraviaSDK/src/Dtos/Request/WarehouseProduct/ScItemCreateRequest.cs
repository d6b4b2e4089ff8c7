/*
 * Describes a new overseas warehouse item: codes, size and weight, hazard and battery details,
 * packaging, customs price and free-text features.
 */
namespace MS.Miravia.SDK.Dtos.Request.WarehouseProduct
{
    /// <summary>    
    /// 海外仓商品创建
    /// </summary>
    public class ScItemCreateRequest
    {
        public string whc_bar_code { get; set; }
        public long biz_type { get; set; }
        public string item_code { get; set; }
        /// <summary>
        /// Dimensions and the gross and net weights are nullable ints, while weight is a plain int
        /// that defaults to zero.
        /// </summary>
        public int? length { get; set; }
        public int weight { get; set; }
        public int? gweight { get; set; }
        public int? nweight { get; set; }
        public int? width { get; set; }
        public int? height { get; set; }

        /// <summary>
        /// 危险类型（CC,8C，CP1，CP2，其他）默认””
        /// </summary>
        public string dangerous_type { get; set; }

        /// <summary>
        /// 规格（13(W)*4.5(D)*0.5(H)CM，0.5"KG）默认””
        /// </summary>
        public string specification { get; set; }

        /// <summary>
        ///是否带电池（no，yes）
        /// </summary>
        public string include_battery { get; set; }
        public string titles { get; set; }
        /// <summary>
        /// The hygroscopic and danger flags are nullable and can stay unset, unlike
        /// origin_box_package, which is false unless set.
        /// </summary>
        public bool? is_hygroscopic { get; set; }
        public bool? is_danger { get; set; }

        /// <summary>
        /// 是否原箱包装：是（True），否（False），默认否
        /// </summary>
        public bool origin_box_package { get; set; }
        /// <summary>
        /// The customs unit price is text, so no numeric format is enforced here.
        /// </summary>
        public string customs_unit_price { get; set; }

        /// <summary>
        /// 特征
        /// </summary>
        public string feature { get; set; }
    }
}
