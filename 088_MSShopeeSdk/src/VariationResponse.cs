using MS.Shopee.Sdk.Enum;
using System;
namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 添加新变种返回参数
    /// </summary>
    public class VariationResponse
    {
        /// <summary>
        /// 變種ID
        /// </summary>
        public long VariationId { get; set; }
        /// <summary>
        /// 變種名稱
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 变种唯一的 ID
        /// </summary>
        public string Sku { get; set; }
        /// <summary>
        /// 變種項目的庫存
        /// </summary>
        public int Stock { get; set; }
        /// <summary>
        /// 变种价格
        /// </summary>
        public double Price { get; set; }
        /// <summary>
        /// 变体的原价
        /// </summary>
        public double OriginalPrice { get; set; }
        /// <summary>
        /// 变体状态，1 - 正常，2 - 禁用
        /// </summary>
        public ShopeeVariationStateEnum Status { get; set; }
        /// <summary>
        /// 第一次创建变体的时间
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 最后修改时间变种
        /// </summary>
        public DateTime UpdateTime { get; set; }
    }
}
