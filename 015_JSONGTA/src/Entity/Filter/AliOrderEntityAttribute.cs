using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity.Filter
{
    /// <summary>
    /// 获取速卖通订单的状态
    /// </summary>
    public enum AliOrderOnlineStatus : byte
    {
        /// <summary>
        /// 所有订单
        /// </summary>
        [Display(Name = "所有订单")]
        All = 0,

        /// <summary>
        /// 等待付款
        /// </summary>
        [Display(Name = "等待付款")]
        PLACE_ORDER_SUCCESS = 3,

        /// <summary>
        /// 资金未到账
        /// </summary>
        [Display(Name = "资金未到账")]
        RISK_CONTROL = 6,

        /// <summary>
        /// 买家申请取消
        /// </summary>
        [Display(Name = "买家申请取消")]
        IN_CANCEL = 9,

        /// <summary>
        /// 等待发货
        /// </summary>
        [Display(Name = "等待发货")]
        WAIT_SELLER_SEND_GOODS = 12,

        /// <summary>
        /// 部分发货
        /// </summary>
        [Display(Name = "部分发货")]
        SELLER_PART_SEND_GOODS = 15,

        /// <summary>
        /// 等待买家收货
        /// </summary>
        [Display(Name = "等待买家收货")]
        WAIT_BUYER_ACCEPT_GOODS = 18,

        /// <summary>
        /// 订单完成
        /// </summary>
        [Display(Name = "订单结束")]
        FINISH = 21,

        /// <summary>
        /// 纠纷订单
        /// </summary>
        [Display(Name = "纠纷订单")]
        IN_ISSUE = 24,

        /// <summary>
        /// 冻结订单
        /// </summary>
        [Display(Name = "冻结订单")]
        IN_FROZEN = 27,

        /// <summary>
        /// 等待确认金额
        /// </summary>
        [Display(Name = "等待确认金额")]
        WAIT_SELLER_EXAMINE_MONEY = 30,

        /// <summary>
        /// 资金处理中
        /// </summary>
        [Display(Name = "资金处理中")]
        FUND_PROCESSING = 33,
    }

    /// <summary>
    /// 速卖通订单发货操作人
    /// </summary>
    public enum AliSendGoodsOperator : byte
    {
        /// <summary>
        /// - 
        /// </summary>
        [Display(Name = "-")]
        Default = 0,

        /// <summary>
        /// 卖家发货
        /// </summary>
        [Display(Name = "卖家发货")]
        SELLER_SEND_GOODS = 1,

        /// <summary>
        /// 仓库发货
        /// </summary>
        [Display(Name = "仓库发货")]
        WAREHOUSE_SEND_GOODS = 2,

        /// <summary>
        /// 菜鸟海外仓
        /// </summary>
        [Display(Name = "菜鸟海外仓")]
        cainiaoInternationalWarehouse = 3,
    }
}
