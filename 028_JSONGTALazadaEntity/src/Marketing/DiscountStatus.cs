/*
 * Promotion states with implicit values 0 to 7. The last four are separate values, not aliases of
 * the first four.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Lazada.Entity.Marketing
{
    public enum DiscountStatus
    {
        [Display(Name = "未开始")]
        NOT_START,
        [Display(Name = "进行中")]
        ONGOING,
        [Display(Name = "已暂停")]
        SUSPEND,
        [Display(Name = "已过期")]
        FINISH,
        All,
        Active,
        Inactive,
        Expired
    }
}
