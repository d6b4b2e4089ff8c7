/*
 * Classifies product attributes into four kinds, valued 0 to 3, each with a Display name. Sku, SKU
 * and Product are aliases that share the values of sku and normal.
 */
using System.ComponentModel.DataAnnotations;
namespace JSON.GTA.Lazada.Entity
{
    public enum AttributeTypeEnum
    {
        [Display(Name = "系统属性")]
        normal = 0,
        [Display(Name = "Sku属性")]
        sku = 1,
        [Display(Name = "变体属性")]
        variation = 2,
        [Display(Name = "图片")]
        Image = 3,
        // The names the plug-in's editor and import use.
        [Display(Name = "Sku属性")]
        Sku = sku,
        [Display(Name = "Sku属性")]
        SKU = sku,
        [Display(Name = "系统属性")]
        Product = normal,
    }

}
