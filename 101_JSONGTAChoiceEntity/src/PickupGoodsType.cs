/*
 * Goods categories for a door-to-door pickup. Only the Display names tell T1 to T6 apart, as the
 * identifiers carry no meaning.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// 货品类型（上门揽收）
    /// </summary>
    public enum PickupGoodsType
    {
        /// <summary>
        /// No member is 0, so default(PickupGoodsType) is unnamed.
        /// </summary>
        [Display(Name = "衣服")]
        T1 = 1,
        [Display(Name = "母婴玩具(非食品)")]
        T2 = 2,
        [Display(Name = "运动健康")]
        T3 = 3,
        [Display(Name = "3C数码")]
        T4 = 4,
        [Display(Name = "汽车用品")]
        T5 = 5,
        [Display(Name = "其他")]
        T6 = 6
    }
}
