using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 速卖通价格设置
    /// </summary>
    public enum SmtPriceSetEnum : byte
    {
        /// <summary>
        /// 活动价
        /// </summary>
        [Display(Name = "活动价")]
        PromotionPrice,

        /// <summary>
        /// 原价
        /// </summary>
        [Display(Name = "原价")]
        OriginalPrice
    }
}
