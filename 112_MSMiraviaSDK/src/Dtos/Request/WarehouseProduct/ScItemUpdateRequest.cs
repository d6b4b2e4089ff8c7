/*
 * Updates an overseas warehouse item by sc_item_id; the size, weight and flag fields are Nullable,
 * so each can be left null.
 */
using System;

namespace MS.Miravia.SDK.Dtos.Request.WarehouseProduct
{
    /// <summary>
    /// M海外仓商品更新接口
    /// </summary>
    public class ScItemUpdateRequest
    {
        public long biz_type { get; set; }
        public long sc_item_id { get; set; }
        public string title { get; set; }
        public string specification { get; set; }
        public Nullable<bool> is_hygroscopic { get; set; }
        public Nullable<bool> is_danger { get; set; }
        public Nullable<int> length { get; set; }
        public Nullable<int> weight { get; set; }
        public Nullable<int> width { get; set; }
        public Nullable<int> height { get; set; }
        /// <summary>
        /// GWeight and NWeight use PascalCase, unlike the snake_case gweight and nweight in the
        /// create request.
        /// </summary>
        public Nullable<int> GWeight { get; set; }
        public Nullable<int> NWeight { get; set; }
        /// <summary>
        /// The customs price, battery and danger type are strings with no format enforced here.
        /// </summary>
        public string customs_unit_price { get; set; }
        public string include_battery { get; set; }
        public string dangerous_type { get; set; }

        /// <summary>
        /// 是否原箱包装：是（True），否（False）
        /// </summary>
        public bool origin_box_package { get; set; }
        public string feature { get; set; }
    }
}
