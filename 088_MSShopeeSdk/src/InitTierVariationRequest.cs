using System.Collections.Generic;
namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 新建变种请求
    /// </summary>
    public class InitTierVariationRequest
    {
        /// <summary>
        /// 商品ID
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// 这是一个变化图层系统。一个项目可能有不同变化维度的口味。 注意：变体阵列 的顺序将与中的每个变化图层的选项列表中的每个索 引对应在v1 // i t e m/ tier variation /update 中
        /// </summary>
        public List<TierVariationInfo> TierVariations { get; set; }
        /// <summary>
        /// 这是一个对象数组，显示在update_tier_variation呼叫v 1 //项目/ t i e r变化量/ p d的按钮后面的每个变化。
        /// </summary>
        public List<OneVariationInfo> VariationInfos { get; set; }
    }
    /// <summary>
    /// One tier of a tiered variation. The order of Options defines the indices used by TierIndex
    /// in OneVariationInfo.
    /// </summary>
    public class TierVariationInfo
    {
        /// <summary>
        /// 可能会有不同变化的一群口味（例如颜色，大小）
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Detailed lsit of each flavors（e.g. Blue，S）
        /// </summary>
        public List<string> Options { get; set; }
        /// <summary>
        /// 口味图片url列表
        /// </summary>
        public List<string> images_url { get; set; }
    }
    /// <summary>
    /// A concrete variation, located by one option index per tier. For example, {0, 1} is the first
    /// option of tier one and the second option of tier two.
    /// </summary>
    public class OneVariationInfo
    {
        /// <summary>
        /// 这是一个口味信息,数组长度为2,["1"，"2"],表是口味选择1为第一级,2为第二级
        /// </summary>
        public int[] TierIndex { get; set; }
        /// <summary>
        /// 变体库存
        /// </summary>
        public int Stock { get; set; }
        /// <summary>
        /// 变体价格
        /// </summary>
        public double Price { get; set; }
        /// <summary>
        /// 变体SKU
        /// </summary>
        public string Sku { get; set; }
    }
}
