/*
 * Records a product's local editing and publishing state as a byte from 0 to 9, each with a
 * Display name. The aliases below reuse those values, so an alias that is stored and read back
 * cannot be told apart from its target.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Lazada.Entity
{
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
        [Display(Name = "未发布")]
        NoPublish = 6,
        [Display(Name = "采集箱")]
        Collect = 7,
        [Display(Name = "临时")]
        Temporary = 8,
        [Display(Name = "修改失败")]
        LocalEditError = 9,
        // The names the business layer uses for the states above.
        [Display(Name = "与网上一致")]
        AlreadyRelease = None,
        [Display(Name = "修改过")]
        Edit = Changed,
        /// <summary>
        /// Edit and EditWaitRelease both equal Changed (1), so code cannot distinguish them once
        /// stored.
        /// </summary>
        [Display(Name = "修改过")]
        EditWaitRelease = Changed,
        [Display(Name = "发布中")]
        LocalReleaseing = Publishing,
        [Display(Name = "发布失败")]
        LocalReleaseError = PublishFail,
        [Display(Name = "发布失败")]
        PublishFailure = PublishFail,
    }
}
