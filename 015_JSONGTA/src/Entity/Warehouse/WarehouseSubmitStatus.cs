/*
 * Warehouse submission progress as int values 0 to 3: not submitted, submitting, failed,
 * succeeded.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity.Warehouse
{
    public enum WarehouseSubmitStatus
    {
        [Display(Name = "未提交")]
        NotSubmit = 0,
        [Display(Name = "提交中")]
        Submiting,
        [Display(Name = "提交失败")]
        SubmitFailure,
        [Display(Name = "已提交")]
        SubmitSuccess
    }
}
