using System.ComponentModel.DataAnnotations;
using JSON.GTA.Utilities;

namespace JSON.GTA.Shopify.Entity
{
    /// <summary>
    /// Numbered from 1; default zero is not a defined unit. Display names carry the symbol in
    /// parentheses, e.g. "千克(kg)".
    /// </summary>
    public enum ShopifyWeightUnit : byte
    {
        /// <summary>
        /// 千克
        /// </summary>
        [Display(Name = "千克(kg)")]
        kg = 1,
        /// <summary>
        /// 克
        /// </summary>
        [Display(Name = "克(g)")]
        g = 2,
        /// <summary>
        /// 磅
        /// </summary>
        [Display(Name = "磅(lb)")]
        lb = 3,
        /// <summary>
        /// 盎司
        /// </summary>
        [Display(Name = "盎司(oz)")]
        oz = 4,
    }
}
