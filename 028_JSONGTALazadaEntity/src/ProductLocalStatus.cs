using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Lazada.Entity
{
    /// <summary>
    /// Local editing state of a product compared with its online copy. Stored as a byte.
    /// </summary>
    public enum ProductLocalStatus : byte
    {
        [Display(Name = "与网上一致")]
        None = 0,
        [Display(Name = "修改过")]
        Changed = 1,
        [Display(Name = "草稿")]
        Draft = 2,
        [Display(Name = "回收站")]
        Delete = 3,
        [Display(Name = "发布失败")]
        PublishFail = 4,
        [Display(Name = "发布中")]
        Publishing = 5,
    }
}
