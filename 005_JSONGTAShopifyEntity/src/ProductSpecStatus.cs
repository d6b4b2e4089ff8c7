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
        Multiple = 1
    }
}
