/*
 * Names the inventory policy for a variant, each with a Chinese display name. deny and
 * OnSaleProduct share the values of Deny and NotStock, and no member is 0, so a default value
 * matches no name.
 */
using System.ComponentModel.DataAnnotations;
using JSON.GTA.Utilities;

namespace JSON.GTA.Shopify.Entity
{
    public enum ShopifyInventoryPolicy : byte
    {
        [Display(Name = "不支持负库存购买")]
        Deny = 1,
        [Display(Name = "支持负库存购买")]
        Continue = 2,
        [Display(Name = "不填写库存")]
        NotStock = 3,
        [Display(Name = "不支持负库存购买")]
        deny = Deny,
        /// <summary>
        /// 不填写库存：不向平台传库存策略
        /// </summary>
        [Display(Name = "不填写库存")]
        OnSaleProduct = NotStock
    }

}
