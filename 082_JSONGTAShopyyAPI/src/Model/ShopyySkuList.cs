using System;

namespace JSON.GTA.Shopyy.API.Model
{
    /// <summary>
    /// Query filter for the stock-unit list, with the same nullable, set-only-what-you-need
    /// pattern. order_by value 1 sorts by update time, newest first; any other value leaves results
    /// unsorted, which the existing note warns can skew full listings.
    /// </summary>
    public class ShopyySkuList
    {
        /// <summary>
        /// 分页查询每页显示条数，默认20
        /// </summary>
        public Nullable<Int32> page_size { get; set; }
        /// <summary>
        /// 分页查询当前页码
        /// </summary>
        public Nullable<Int32> page_no { get; set; }
        /// <summary>
        /// 商品编码
        /// </summary>
        public String goods_codeno { get; set; }
        /// <summary>
        /// SKU编码
        /// </summary>
        public String sku_codeno { get; set; }
        /// <summary>
        /// 是否有库存:是1否0
        /// </summary>
        public Nullable<Int32> is_instock { get; set; }
        /// <summary>
        /// 排序：1按更新时间倒序排，其他值则不作排序(查询所有订单时，建议排序避免查询结果偏差)
        /// </summary>
        public Nullable<long> order_by { get; set; }
    }
}
