using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Shopee.Entity.Marketing
{
    /// <summary>
    /// 折扣状态
    /// </summary>
    public enum DiscountStatus : byte
    {
        /// <summary>
        /// 全部
        /// </summary>
        [Display(Name ="全部")]all=0,

        /// <summary>
        /// 未开始
        /// </summary>
        [Display(Name ="未开始")]upcoming,

        /// <summary>
        /// 进行中
        /// </summary>
        [Display(Name ="进行中")]ongoing,

        /// <summary>
        /// 已过期
        /// </summary>
        [Display(Name ="已过期")]expired,

        ing = ongoing,

        // The names the marketing pages use.
        进行中 = ongoing,

        未开始 = upcoming,

        已完成 = expired
    }
}
