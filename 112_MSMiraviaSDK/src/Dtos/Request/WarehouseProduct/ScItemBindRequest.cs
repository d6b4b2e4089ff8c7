/*
 * Binds an overseas warehouse item to a listing for a seller and channel.
 */
namespace MS.Miravia.SDK.Dtos.Request.WarehouseProduct
{
    /// <summary>
    /// M海外海外仓库商品绑定接口，此接口需要商品信息不为空，sku_id,item_id或sc_item_id三项必填其一
    /// </summary>
    public class ScItemBindRequest
    {
        /// <summary>
        /// item_id, sc_item_id and sku_id are plain longs, so an unused one defaults to zero rather
        /// than null.
        /// </summary>
        public long item_id { get; set; }

        /// <summary>
        /// 卖家ID
        /// </summary>
        public long channel_seller_id { get; set; }

        /// <summary>
        /// 卖家国家
        /// </summary>
        public string channel { get; set; }
        public long sc_item_id { get; set; }
        public long sku_id { get; set; }
    }
}
