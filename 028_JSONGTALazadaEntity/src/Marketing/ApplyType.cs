/*
 * Scopes a promotion to the whole store or to chosen products. Members take implicit values 0 to
 * 4, so All, Individual and ProductSkus are separate values, not aliases of the first two.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Lazada.Entity.Marketing
{
    public enum ApplyType
    {
        /// <summary>
        /// 全店商品
        /// </summary>
        [Display(Name = "全店商品")]
        ENTIRE_STORE,
        /// <summary>
        /// 部分商品
        /// </summary>
        [Display(Name = "部分商品")]
        SPECIFIC_PRODUCTS,
        All,
        Individual,
        ProductSkus
    }
}
