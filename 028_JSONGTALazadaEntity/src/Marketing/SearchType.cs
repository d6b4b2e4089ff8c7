/*
 * Selects the field a product search matches, valued 0 to 3, with aliases for other names. An
 * alias shares its target's value, so casting, switching or comparing treats ALL, All and vague as
 * one member.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Lazada.Entity.Marketing
{
    public enum SearchType
    {
        [Display(Name = "模糊搜索")]
        vague = 0,
        [Display(Name = "产品ID")]
        ProductId = 1,
        [Display(Name = "标题")]
        Title = 2,
        [Display(Name = "商家编码")]
        ProductSku = 3,
        // The names the product pickers use.
        [Display(Name = "模糊搜索")]
        ALL = vague,
        [Display(Name = "模糊搜索")]
        All = vague,
        [Display(Name = "产品ID")]
        Id = ProductId,
        [Display(Name = "标题")]
        Name = Title,
        [Display(Name = "标题")]
        ProductName = Title,
        [Display(Name = "商家编码")]
        SellerSKU = ProductSku,
        [Display(Name = "商家编码")]
        Sku = ProductSku,
    }
}
