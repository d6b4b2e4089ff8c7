using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// 本地订单状态
    /// </summary>
    public enum OrderLocalState
    {
        /// <summary>
        /// 其它订单
        /// </summary>
        [Display(Name = "其它订单")]
        None = 0,
        /// <summary>
        /// 待确认
        /// </summary>
        [Display(Name = "待确认")]
        WaitConfirm = 1,
        /// <summary>
        /// 打包发货
        /// </summary>
        [Display(Name = "打包发货")]
        PackDelivery = 2,
        /// <summary>
        /// 待仓库收货
        /// </summary>
        [Display(Name = "待仓库收货")]
        WaitCollect = 3,
        /// <summary>
        /// 收货完成
        /// </summary>
        [Display(Name = "收货完成")]
        CollectFinish = 4,
        /// <summary>
        /// 已取消
        /// </summary>
        [Display(Name = "已取消")]
        Canceled = 5,
        // The names the Choice part uses, each the state it means: the download's by what the order waits for.
        NotSourceing = WaitConfirm,
        NoPurchase = PackDelivery,
        HasInStock = PackDelivery,
        HasFinish = CollectFinish,
        Unknown = None,
        PendingInvoices = WaitConfirm,
        PendingDelivery = PackDelivery,
        PendingReceipt = WaitCollect,
        AcceptTaskCompleted = CollectFinish,
        NoneLocal = None,
        AssigningAppointment = WaitCollect
    }
}
