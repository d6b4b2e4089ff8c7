using System;

namespace MS.Shopyy.Sdk.Request
{
    /// <summary>
    /// Every field is nullable, so unset filters are dropped by Conver. A value set to 0, such as
    /// status 0, is still sent.
    /// </summary>
    public class ShopyyGoodsListRequest
    {

        /// <summary>
        /// 每页展示条数
        /// </summary>
        public int? page_size { get; set; }
        /// <summary>
        /// 页码
        /// </summary>
        public int? page_no { get; set; }
        /// <summary>
        /// 商品编码
        /// </summary>
        public string codeno { get; set; }
        /// <summary>
        /// 商品id
        /// </summary>
        public long? id { get; set; }

        /// <summary>
        /// 商品分类id
        /// </summary>
        public long? category_id { get; set; }
        /// <summary>
        /// 商品状态 0 下架；1 上架
        /// </summary>
        public int? status { get; set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime? start_time { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime? end_time { get; set; }

        /// <summary>
        /// 商品最大id
        /// </summary>
        public long? max_id { get; set; }
    }
}
