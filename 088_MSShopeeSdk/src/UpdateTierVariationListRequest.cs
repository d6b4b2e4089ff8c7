using System.Collections.Generic;
namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 更新变体请求参数类
    /// </summary>
    public class UpdateTierVariationListRequest
    {
        /// <summary>
        /// 需要变化树的商品ID
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// 变化树的数据集合
        /// </summary>
        public List<UpdateTierVariation> TierVariation { get; set; }
    }
    /// <summary>
    /// A tier of the variation tree used in an update. The order of Options fixes the tier indices
    /// that variations refer to.
    /// </summary>
    public class UpdateTierVariation
    {
        /// <summary>
        /// 可能会有不同变化的一群口味（例如颜色，大小）
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 一组口味，第一个是col or，第二个是尺寸
        /// </summary>
        public List<string> Options { get; set; }
        /// <summary>
        /// 口味图片url列表
        /// </summary>
        public List<string> images_url { get; set; }
    }
}
