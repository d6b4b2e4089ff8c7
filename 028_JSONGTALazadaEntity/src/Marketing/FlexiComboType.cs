using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Lazada.Entity.Marketing
{
    /// <summary>
    /// The campaign reward kind. The gift and sample types turn off tier discount values, and the
    /// combined types use both a discount and an item.
    /// </summary>
    public enum FlexiComboType
    {
        /// <summary>
        /// 订单优惠
        /// </summary>
        [Display(Name = "减钱")]
        money,
        /// <summary>
        /// 折扣
        /// </summary>
        [Display(Name = "折扣")]
        discount,
        /// <summary>
        /// 赠品（智能搭配）
        /// </summary>
        [Display(Name = "赠品")]
        freeGift,
        /// <summary>
        /// 易发试用（囤货秒杀）
        /// </summary>
        [Display(Name = "样品")]
        freeSample,
        /// <summary>
        /// 折扣 & 赠品
        /// </summary>
        [Display(Name = "折扣 & 赠品")]
        discountWithGift,
        /// <summary>
        /// 减钱优惠 & 赠品
        /// </summary>
        [Display(Name = "减钱 & 赠品")]
        moneyWithGift,
        /// <summary>
        /// 折扣 & 样品
        /// </summary>
        [Display(Name = "折扣 & 样品")]
        discountWithSample,
        /// <summary>
        /// 减钱优惠 & 样品
        /// </summary>
        [Display(Name = "减钱优惠 & 样品")]
        moneyWithSample,
        Fixed_Price,
        Discount_Off,
        Free_Gift,
        Free_Shipping,
        Discount_Off_Sample,
        Free_Sample,
        Free_Shipping_Sample,
        // The names the promotion product editor uses for the kinds above.
        [Display(Name = "减钱")]
        CashDiscount = money,
        [Display(Name = "折扣")]
        PercentageDiscount = discount,
        [Display(Name = "赠品")]
        FreeGifts = freeGift,
        [Display(Name = "样品")]
        FreeSample = freeSample,
        [Display(Name = "折扣 & 样品")]
        PercentageAndSample = discountWithSample,
        [Display(Name = "减钱 & 赠品")]
        CashAndGift = moneyWithGift,
        [Display(Name = "折扣 & 赠品")]
        PercentageAndGift = discountWithGift,
        [Display(Name = "减钱优惠 & 样品")]
        CashAndSample = moneyWithSample,
    }
}
