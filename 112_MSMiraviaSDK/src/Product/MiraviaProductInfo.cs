using MS.Miravia.SDK.Product;
using System;

namespace MS.Miravia.SDK.Product
{
    /// <summary>
    /// A queried product: the base fields plus the server-assigned id and times.
    /// </summary>
    public class MiraviaProductInfo : MiraviaProductBaseInfo
    {
        /// <summary>
        /// 商品ID
        /// </summary>
        public long product_id { get; set; }
        /// <summary>
        /// 商品创建时间
        /// </summary>
        public DateTime? gmt_create { get; set; }
        /// <summary>
        /// 商品最近一次编辑的时间
        /// </summary>
        public DateTime? gmt_modified { get; set; }
    }
}
