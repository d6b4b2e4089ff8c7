using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 词组使用方式
    /// </summary>
    public enum WordUseType
    {
        /// <summary>
        /// 覆盖词组
        /// </summary>
        [Display(Name = "覆盖选择店铺")]
        Cover,

        /// <summary>
        /// 合并词组
        /// </summary>
        [Display(Name = "合并选择店铺")]
        Merge
    }

    /// <summary>
    /// 是否发货地
    /// </summary>
    public enum ShipsFromEnum : byte
    {
        /// <summary>
        /// Yes is 0, so a default or unset ShipsFromEnum field reads as Yes rather than No.
        /// Swapping the two values would silently reverse every stored choice.
        /// </summary>
        [Display(Name = "是")]
        Yes = 0,

        [Display(Name = "否")]
        No = 1,
    }
}
