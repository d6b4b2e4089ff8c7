/*
 * SKU enablement as two values: active is 0 and inactive is 1.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Lazada.Entity
{
    public enum SkuStatusEnum
    {
        [Display(Name = "启用")]
        active = 0,
        [Display(Name = "禁用")]
        inactive = 1,
    }
}
