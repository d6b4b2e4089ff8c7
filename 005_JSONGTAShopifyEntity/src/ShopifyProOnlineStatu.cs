using System.ComponentModel.DataAnnotations;
using JSON.GTA.Utilities;

namespace JSON.GTA.Shopify.Entity
{
    /// <summary>
    /// Zero is the default state and shows an empty display name.
    /// </summary>
    public enum ShopifyProOnlineStatu : byte
    {
        [Display(Name = "")]
        unknown = 0,

        [Display(Name = "销售中")]
        published = 1,

        [Display(Name = "下架")]
        unpublished = 2,
    }
}
