using System;

namespace JSON.GTA.Shopyy.API.Model
{
    /// <summary>
    /// Query filter for the product list. Every member is nullable, so a caller sets only the
    /// filters it wants. The date range and max_id are two separate ways to page: the existing
    /// notes say max_id cannot be combined with start_time and end_time, and it returns ids below
    /// the given one in descending id order.
    /// </summary>
    public class ShopyyProductList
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
        public String codeno { get; set; }
        /// <summary>
        /// 商品ID
        /// </summary>
        public Nullable<long> id { get; set; }
        /// <summary>
        /// 商品类目ID
        /// </summary>
        public Nullable<long> category_id { get; set; }
        /// <summary>
        /// 上下架状态 1上架 2下架
        /// </summary>
        public Nullable<Int32> status { get; set; }
        /// <summary>
        /// 时间范围搜索,与end_time同时使用,为create_time创建时间筛查,end_time结束时间为空时默认为当前时间 如2017-07-01 格式yyyy-MM-dd(如不按创建时间搜索，可以加上order_by参数和max_id&lt;br /&gt;参数搭配,使用end_time进行筛查，max_id不支持和两者进行混合使用)
        /// </summary>
        public Nullable<DateTime> start_time { get; set; }
        /// <summary>
        /// 时间范围搜索,与start_time同时使用,开始时间为空默认为2015-11-01,如该参数不传，start_time参数用update_time查询
        /// </summary>
        public Nullable<DateTime> end_time { get; set; }
        /// <summary>
        /// 最后一条的ID,如果存在该参数则查询小于该参数的ID信息,用于下一页小于该商品ID的信息查询，查询ID倒序排
        /// </summary>
        public Nullable<long> max_id { get; set; }
    }
}
