using System;
namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 获取发布商品列表请求参数
    /// </summary>
    public class GetProductListInfoRequest
    {
        /// <summary>
        /// 指定返回结果所在的页码（默认值1).
        /// </summary>
        public int Page{get;set;}
        /// <summary>
        /// 一页显示最多商品数量(默认值100)
        /// </summary>
        public int PageSize { get; set; }
        /// <summary>
        /// 更新时间范围最大查询3个月数据
        /// </summary>
        public DateTime? UpdateTimeStart { get; set; }
        /// <summary>
        /// 跟UpdateTimeStart一一对应查询结束时间
        /// </summary>
        public DateTime? UpdateTimeEnd { get; set; }
    }
}
