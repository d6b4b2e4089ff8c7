using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Shopee.Entity.Marketing
{
    /// <summary>
    /// 折扣推广类型
    /// </summary>
    public enum MarkingType
    {
        /// <summary>
        /// 折扣活动
        /// </summary>
        [Display(Name = "折扣活动")] Discount,

        /// <summary>
        /// 置顶商品
        /// </summary>
        [Display(Name = "置顶活动")] Boosted,

        /// <summary>
        /// 热门精选
        /// </summary>
        [Display(Name ="热门精选")]TopPicks,
    }
}
