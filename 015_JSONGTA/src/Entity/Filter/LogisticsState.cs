/*
 * Byte values 0 to 3 recording how completely logistics details are filled in: none, erroneous,
 * partial or all.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity.Filter
{
    public enum LogisticsState : byte
    {
        [Display(Name = "未填写")]
        NoInput = 0,
        [Display(Name = "填写有误")]
        Error,
        [Display(Name = "部分填写")]
        PartInput,
        [Display(Name = "已填写")]
        All,
    }
}
