/*
 * Product-image batch operations, numbered from 1 with Display labels; zero names no member, so
 * default(ProductImageBatchEdit) matches none of them.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Choice.BatchEdit
{
    /// <summary>
    /// 商品图批量修改
    /// </summary>
    enum ProductImageBatchEdit
    {
        [Display(Name = "添加主图(自动移除超过6张)")]
        ADD = 1,
        [Display(Name = "移除多余图片")]
        RemoveImages = 2,
        [Display(Name = "替换指定图片")]
        Replace = 3,
        [Display(Name = "移除指定图片")]
        RemoveAppointImages=4,
        [Display(Name = "指定图片加水印")]
        Watermarking = 5
    }
}
