/*
 * Lists four submission states numbered 0 to 3, each carrying a Chinese display name in its
 * Display attribute.
 */
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.LogisticsNew._4PXCaiNiaoReceipt
{
    public enum SubmitStatus
    {
        [Display(Name = "待提交")]
        Waiting = 0,

        [Display(Name = "已提交")]
        Submitted = 1,

        [Display(Name = "异常")]
        Error = 2,

        [Display(Name = "已打印")]
        Printed = 3
    }
}
