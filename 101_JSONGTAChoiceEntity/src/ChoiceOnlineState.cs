using System;
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// 线上商品状态
    /// </summary>
    [Flags]
    public enum ChoiceOnlineState
    {
        /// <summary>
        /// 正在销售
        /// </summary>
        [Display(Name = "正在销售")]
        ONLINE = 1,
        /// <summary>
        /// 待上架
        /// </summary>
        [Display(Name = "待上架")]
        PENDING_LAUNCH = 2,
        /// <summary>
        /// 审核中
        /// </summary>
        [Display(Name = "审核中")]
        PENDING_APPROVAL = 4,
        /// <summary>
        /// 审核不通过
        /// </summary>
        [Display(Name = "审核不通过")]
        VIOLATION_QC_FAILED = 8,
        /// <summary>
        /// 已下架
        /// </summary>
        [Display(Name = "已下架")]
        OFFLINE = 16,
        已归档 = 32,
        ObtainonlineFail = 64,
        UnPublish = 128,
        Fengxian = 256,
        Schedule = 512,
        UnPublished = 1024,
        OnlineProducts = 2048,
        订货 = 4096,
        // The names the Choice part uses.
        EditWaitOnline = 8192,
        // A SKU listed with no stock left (the warehouse product page).
        SKUOutStorage = 16384
    }
}
