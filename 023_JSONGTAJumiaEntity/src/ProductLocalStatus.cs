/*
 * Declares the attribute input kinds plus the local and online product status codes, each status
 * carrying a display label through the Display attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Jumia.Entity
{
    /// <summary>
    /// Members take implicit numbers from their position, so none is 0 and datetime is 7; moving a
    /// member changes the number every later member maps to.
    /// </summary>
    public enum AttributeInputType
    {
        none,
        textarea,
        multiselect,
        dropdown,
        checkbox,
        textfield,
        numberfield,
        datetime//将来增加,不可修改顺序
    }

    /// <summary>
    /// Byte-backed status with Display names for UI text. Delete and PublishFail carry no explicit
    /// number, so they continue the sequence as 3 and 4.
    /// </summary>
    public enum ProductLocalStatus : byte
    {
        [Display(Name="与网上一致")]
        None = 0,
        [Display(Name = "修改过")]
        Changed=1,
        [Display(Name = "草稿")]
        Draft = 2,
        [Display(Name = "回收站")]
        Delete,
        [Display(Name = "发布失败")]
        PublishFail
    }

    /// <summary>
    /// Numbered implicitly from unknown = 0 through deleted = 8. The unknown member's Display name
    /// is an empty string, so it shows as a blank label.
    /// </summary>
    public enum ProductOnlineStatus : byte
    {
        [Display(Name = "")]
        unknown = 0,
        [Display(Name = "所有")]
        all,
        [Display(Name = "销售中")]
        active,
        [Display(Name = "不活跃")]
        inactive,
        [Display(Name = "图片缺失")]
        image_missing,
        [Display(Name = "审核中")]
        pending,
        [Display(Name = "审核不通过")]
        rejected,
        [Display(Name = "售罄")]
        sold_out,
        [Display(Name = "已删除")]
        deleted
    }
}
