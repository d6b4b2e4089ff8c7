using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 商品成色
    /// </summary>
    public enum ProductCondition : byte
    {
        /// <summary>
        /// 全新
        /// </summary>
        [Display(Name = "全新")]
        NEW = 0x00,
        /// <summary> 
        /// 二手
        /// </summary>
        [Display(Name = "二手")]
        USED = 0x01,
        // The names the Shopee capture import uses.
        New = NEW,
        Old = USED
    }
}
