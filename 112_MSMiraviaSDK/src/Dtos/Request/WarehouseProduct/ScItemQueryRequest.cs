/*
 * Pages through overseas warehouse items for a user and business type, optionally filtered by item
 * code, item id or warehouse barcode.
 */
using System;

namespace MS.Miravia.SDK.Dtos.Request.WarehouseProduct
{
    /// <summary>
    /// M海外仓库商品分页查询接口，此接口查询出来的库存为实时值，
    /// 当前可售库存及可售库存集合为1.3.3接口返回的库存字段
    /// </summary>
    public class ScItemQueryRequest
    {
        public long channel_user_id { get; set; }

        /// <summary>
        /// 卖家国家
        /// </summary>
        public string channel { get; set; }
        public long biz_type { get; set; }
        public int page_index { get; set; }
        public int page_size { get; set; }
        public string sc_item_code { get; set; }
        /// <summary>
        /// sc_item_id is Nullable so the id filter can be skipped; the string filters stay null
        /// when unset.
        /// </summary>
        public Nullable<long> sc_item_id { get; set; }
        public string whc_barcode { get; set; }
    }
}
