using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// 提交状态（上门揽收）
    /// </summary>
    public enum SubmitStatus
    {
        /// <summary>
        /// 待提交
        /// </summary>
        [Display(Name = "待提交")]
        Waiting = 0,
        /// <summary>
        /// 已提交
        /// </summary>
        [Display(Name = "已提交")]
        Submitted = 1,
        /// <summary>
        /// 异常
        /// </summary>
        [Display(Name = "异常")]
        Error = 2,
        /// <summary>
        /// 已打印
        /// </summary>
        [Display(Name = "已打印")]
        Printed = 3,
        // The names the Choice part uses.
        PartialSuccess = 4,
        None = 5
    }
}
