using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 货币种类
    /// </summary>
    public enum CurrencyCode
    {
        /// <summary>
        /// 美元
        /// </summary>
        [Display(Name = "美元")]
        USD = 0,
        /// <summary>
        /// 人民币
        /// </summary>
        [Display(Name = "人民币")]
        CNY = 1,

        /// <summary>
        /// Values are explicit, so existing numbers stay fixed when members are added.
        /// </summary>
        [Display(Name = "欧元")]
        EUR = 2,
    }
}
