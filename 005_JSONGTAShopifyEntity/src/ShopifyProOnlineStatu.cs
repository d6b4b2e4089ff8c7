/*
 * Marks whether a product is on sale online, each state with a Chinese display name. The six
 * members after unpublished reuse the values of published or unpublished, so turning a value back
 * into a name may give any of its aliases.
 */
using System.ComponentModel.DataAnnotations;
using JSON.GTA.Utilities;

namespace JSON.GTA.Shopify.Entity
{
    public enum ShopifyProOnlineStatu : byte
    {
        /// <summary>
        /// As 0, this is what an unset field holds, and its display name is empty.
        /// </summary>
        [Display(Name = "")]
        unknown = 0,

        [Display(Name = "销售中")]
        published = 1,

        [Display(Name = "下架")]
        unpublished = 2,
        // Other names the callers use for the same two states.
        [Display(Name = "销售中")]
        Listed = published,
        [Display(Name = "销售中")]
        Online = published,
        [Display(Name = "销售中")]
        Active = published,
        [Display(Name = "下架")]
        UnListed = unpublished,
        [Display(Name = "下架")]
        Unshelve = unpublished,
        [Display(Name = "下架")]
        Hidden = unpublished,
    }
}
