using System;

namespace MS.Arise.SDK.Dtos.Request
{
    /// <summary>
    /// 分页查询请求参数
    /// </summary>
    public class AriseQueryPageRequest
    {
        /// <summary>
        /// 最后修改时间，默认GMT时间
        /// </summary>
        public Nullable<DateTime> update_before
        {
            get;
            set;
        }
        /// <summary>
        /// 最后修改时间
        /// </summary>
        public Nullable<DateTime> update_after
        {
            get;
            set;
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public Nullable<DateTime> create_before
        {
            get;
            set;
        }
        /// <summary>
        /// 创建时间 create_before和create_after都为空，则默认查询3个月的数据，如果只有一个参数为空，则按为空的参数计算默认3个月
        /// </summary>
        public Nullable<DateTime> create_after
        {
            get;
            set;
        }
        /// <summary>
        /// 商品状态：商品状态，
        /// </summary>
        public string product_status
        {
            get;
            set;
        }
        /// <summary>
        /// 单页个数
        /// </summary>
        public int page_size
        {
            get;
            set;
        }
        /// <summary>
        /// 渠道编码：ARISE
        /// </summary>
        public string channel
        {
            get;
            set;
        }
        /// <summary>
        /// 用户ID
        /// </summary>
        public long channel_seller_id
        {
            get;
            set;
        }
        /// <summary>
        /// 扩展字段，*不填为基础信息,其他：扩展返回商品额外信息（"sku"|"multimedia")支持多个分号分隔
        /// sku 商品SKU信息
        /// multimedia 商品媒体信息
        /// </summary>
        public string options
        {
            get;
            set;
        }
        /// <summary>
        /// 当前页码
        /// </summary>
        public long current_page
        {
            get;
            set;
        }
    }
}
