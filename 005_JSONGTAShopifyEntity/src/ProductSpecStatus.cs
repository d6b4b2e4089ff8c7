using System;
using System.ComponentModel.DataAnnotations;
using JSON.GTA.Utilities;

namespace JSON.GTA.Shopify.Entity
{
    /// <summary>
    /// Byte-backed; values are persisted, so keep the numbers stable.
    /// </summary>
    public enum ProductSpecStatus : byte
    {
        /// <summary>
        /// 单规格
        /// </summary>
        [Display(Name = "单规格")]
        Single = 0,
        /// <summary>
        /// 多规格
        /// </summary>
        [Display(Name = "多规格")]
        Multiple = 1,
        // Other names the callers use for the same two states.
        [Display(Name = "单规格")]
        SingleProduct = Single,
        [Display(Name = "单规格")]
        None = Single,
        [Display(Name = "单规格")]
        Empty = Single,
        [Display(Name = "多规格")]
        MultiSpecProduct = Multiple,
        [Display(Name = "多规格")]
        More = Multiple,
        [Display(Name = "多规格")]
        Spec = Multiple,
        [Display(Name = "多规格")]
        Yes = Multiple
    }
}
