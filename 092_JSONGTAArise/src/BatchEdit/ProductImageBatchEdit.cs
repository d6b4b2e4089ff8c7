/*
 * Numbers five image batch-edit operations from 1, so the default value 0 matches none of them;
 * each Display name is its label.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Arise.BatchEdit
{
    enum ProductImageBatchEdit
    {
        [Display(Name = "添加主图(自动移除超过6张)")]
        ADD = 1,
        [Display(Name = "移除多余图片")]
        RemoveImages = 2,
        [Display(Name = "替换指定图片")]
        Replace = 3,
        [Display(Name = "移除指定图片")]
        RemoveAppointImages = 4,
        [Display(Name = "指定图片加水印")]
        Watermarking = 5
    }
}
