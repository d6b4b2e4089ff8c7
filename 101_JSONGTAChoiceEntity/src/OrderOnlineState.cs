using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// 线上订单状态
    /// </summary>
    public enum OrderOnlineState
    {
        /// <summary>
        /// 所有订单
        /// </summary>
        [Display(Name = "所有订单")]
        All = 0,
        /// <summary>
        /// 待确认
        /// </summary>
        [Display(Name = "待确认")]
        WaitConfirm = 10,
        /// <summary>
        /// 待发货
        /// </summary>
        [Display(Name = "待发货")]
        WaitDelivery = 15,
        /// <summary>
        /// 待发货
        /// </summary>
        [Display(Name = "待发货")]
        WaitDelivery1 = 17,
        /// <summary>
        /// WaitDelivery and WaitDelivery1 share the label 待发货, so a display name alone cannot tell
        /// them apart.
        /// </summary>
        [Display(Name = "待仓库收货")]
        WaitCollect = 20,
        /// <summary>
        /// Canceled is -99, below All, so ordering by value puts cancelled orders first.
        /// </summary>
        [Display(Name = "已到仓")]
        HaveArrived = 21,
        /// <summary>
        /// 部分收货
        /// </summary>
        [Display(Name = "部分收货")]
        PartCollect = 30,
        /// <summary>
        /// 完成
        /// </summary>
        [Display(Name = "收货完成")]
        CollectFinsh = 40,
        /// <summary>
        /// 已取消
        /// </summary>
        [Display(Name = "已取消")]
        Canceled = -99,
        PlaceOrder_Succ = 41,
        PlaceOrder_Confirm = 42,
        WaitForSupplierSend = 43,
        WaitBuyerAcceptGoods = 44,
        SellerPartSend = 45,
        Closed = 46,
        Finish = 47,
        ToBeConfirmed = 48,
        PendingInvoices = 49,
        PendingPayment = 50,
        PendingReceipt = 51,
        OrderFinished = 52,
        OrderInvalid = 53,
        // The names the Choice part uses.
        AssigningAppointment = 54,
        Paid,
        TALVONIAProcessing
    }
}
