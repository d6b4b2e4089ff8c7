using MS.Shopee.Sdk.Model;
using System;
namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 删除变种商品返回参数
    /// </summary>
    public class DeleteVariationsResponse:ErrorBase
    {
        /// <summary>
        /// 父产品ID.
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// 删除变体的ID
        /// </summary>
        public long VariationId { get; set; }
        /// <summary>
        /// 上次修改删除变体的时间
        /// </summary>
        public DateTime ModifiedTime { get; set; }
    }
}
