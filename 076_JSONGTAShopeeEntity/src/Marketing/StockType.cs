using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Shopee.Entity.Marketing
{
    /// <summary>
    /// 购买状态
    /// </summary>
    public enum StockType
    {
        /// <summary>
        /// 限购
        /// </summary>
        [Display(Name ="限购")]Purchase,

        /// <summary>
        /// 不限购
        /// </summary>
        [Display(Name ="不限购")]NonPurchase,

        Limit = Purchase,

        Unlimit = NonPurchase,
        // The names the discount pages use.
        不限 = NonPurchase,
        自定义 = Purchase,
        Distributed = NonPurchase,
        Hide = NonPurchase,
        Override = Purchase
    }
}
