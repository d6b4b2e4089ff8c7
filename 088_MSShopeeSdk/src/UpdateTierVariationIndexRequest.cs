using System.Collections.Generic;
namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 批量绑定请求实体类
    /// </summary>
    public class UpdateTierVariationIndexRequest
    {
        /// <summary>
        /// 商品ID
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// 绑定对应关系数据
        /// </summary>
        public List<UpdateTierVariationInfo> VariationInfo { get; set; }
    }
    /// <summary>
    /// 绑定详细
    /// </summary>
    public class UpdateTierVariationInfo
    {
        /// <summary>
        /// 这是一个口味信息,数组长度为2,例如值:["1", "2"]
        /// </summary>
        public int[] TierIndex { get; set; }
        /// <summary>
        /// 需要修改的原有的变种id，通过rpc v1调用获取与原有的变种id/产品/ get
        /// </summary>
        public long VariationId { get; set; }
    }
}
