using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 订单状态
    ///
    /// PLACE_ORDER_SUCCESS: 等待买家付款
    /// WAIT_SELLER_SEND_GOODS: 等待卖家发货
    /// SELLER_PART_SEND_GOODS: 卖家部分发货
    /// WAIT_BUYER_ACCEPT_GOODS: 等待买家收货
    /// FINISH: 买家已签收
    /// IN_CANCEL: 买家申请取消
    /// IN_ISSUE: 含纠纷中的订单
    /// IN_FROZEN: 冻结中的订单
    /// WAIT_SELLER_EXAMINE_MONEY: 等待您确认金额
    /// FUND_PROCESSING: 资金处理中
    /// RISK_CONTROL: 买方5天异常冻结
    /// </summary>
    public enum MsOrderStatus : byte
    {
        /// <summary>
        /// 所有订单
        /// </summary>
        [Display(Name = "所有订单")]
        All = default,

        /// <summary>
        /// 等待买家付款
        /// </summary>
        [Display(Name = "等待付款")]
        PLACE_ORDER_SUCCESS = 3,

        /// <summary>
        /// 买方5天异常冻结
        /// </summary>
        [Display(Name = "资金未到账")]
        RISK_CONTROL = 6,

        /// <summary>
        /// 买家申请取消
        /// </summary>
        [Display(Name = "买家申请取消")]
        IN_CANCEL = 9,

        /// <summary>
        /// 等待卖家发货
        /// </summary>
        [Display(Name = "等待发货")]
        WAIT_SELLER_SEND_GOODS = 12,

        /// <summary>
        /// 卖家部分发货
        /// </summary>
        [Display(Name = "部分发货")]
        SELLER_PART_SEND_GOODS = 15,

        /// <summary>
        /// 等待买家收货
        /// </summary>
        [Display(Name = "等待买家收货")]
        WAIT_BUYER_ACCEPT_GOODS = 18,

        /// <summary>
        /// 买家已签收
        /// </summary>
        [Display(Name = "订单结束")]
        FINISH = 21,

        /// <summary>
        /// 含纠纷中的订单
        /// </summary>
        [Display(Name = "纠纷订单")]
        IN_ISSUE = 24,

        /// <summary>
        /// 冻结中的订单
        /// </summary>
        [Display(Name = "冻结订单")]
        IN_FROZEN = 27,

        /// <summary>
        /// 等待您确认金额
        /// </summary>
        [Display(Name = "等待确认金额")]
        WAIT_SELLER_EXAMINE_MONEY = 30,

        /// <summary>
        /// 资金处理中
        /// </summary>
        [Display(Name = "资金处理中")]
        FUND_PROCESSING = 33
    }
}
