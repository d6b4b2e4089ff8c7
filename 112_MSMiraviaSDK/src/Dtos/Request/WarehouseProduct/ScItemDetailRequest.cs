/*
 * Fetches one overseas warehouse item by sc_item_id for a seller and channel.
 */
namespace MS.Miravia.SDK.Dtos.Request.WarehouseProduct
{
    /// <summary>
    /// 海外仓商品详情
    /// </summary>
    public class ScItemDetailRequest
    {
        public long channel_seller_id { get; set; }

        /// <summary>
        /// 卖家国家
        /// </summary>
        public string channel { get; set; }
        public long sc_item_id { get; set; }
    }
}
