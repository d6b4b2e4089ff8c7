using MS.Shopee.Sdk.Model;
using System;
using System.Collections.Generic;
namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 添加新变种返回参数
    /// </summary>
    public class AddVariationsResponse:ErrorBase
    {
        /// <summary>
        /// 更新变种的商品ID
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// 上次修改时间
        /// </summary>
        public DateTime ModifiedTime { get; set; }
        /// <summary>
        /// 变种详细信息列表
        /// </summary>
        public List<VariationResponse> Variations { get; set; }
    }
}
