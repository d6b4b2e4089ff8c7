using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 分类类型
    /// </summary>
    public enum OfflineCategory
    {
        /// <summary>
        /// 所有
        /// </summary>
        [Display(Name = "所有")]
        All,
        /// <summary>
        /// 等待
        /// </summary>
        [Display(Name = "等待")]
        Wating,
        /// <summary>
        /// 执行中
        /// </summary>
        [Display(Name = "执行中")]
        Processing,
        /// <summary>
        /// 发布成功
        /// </summary>
        [Display(Name = "发布成功")]
        Success,

        /// <summary>
        /// 发布失败
        /// </summary>
        [Display(Name = "发布失败")]
        Error,
        /// <summary>
        /// 已取消
        /// </summary>
        [Display(Name = "已取消")]
        Cancel,
        /// <summary>
        /// 定时
        /// </summary>
        [Display(Name = "定时")]
        TimerTask,
        Wait = Wating,
        Collect = All,
        // The names the Shopee pages use.
        None = All,
        PendingPublish = Wating,
        InLine = Processing,
        FaildProduct = Error,
        Released = Error,
        ReviewedProduct = TimerTask,
        Timer = TimerTask
    }
}
