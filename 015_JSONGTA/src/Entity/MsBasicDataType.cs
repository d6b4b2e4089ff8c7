using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 基础数据类型
    /// </summary>
    public enum MsBasicDataType : byte
    {
        /// <summary>
        /// 订单状态
        /// </summary>
        [Display(Name = "订单状态")]
        OrderStatus = 1,
        /// <summary>
        /// 货币单位
        /// </summary>
        [Display(Name = "货币单位")]
        Currency = 2,
        /// <summary>
        /// 支付状态
        /// </summary>
        [Display(Name = "支付状态")]
        FundStatus = 3,
        /// <summary>
        /// 纠纷状态
        /// </summary>
        [Display(Name = "纠纷状态")]
        IssueStatus = 4,
        /// <summary>
        /// 冻结状态
        /// </summary>
        [Display(Name = "冻结状态")]
        FrozenStatus = 5,
        /// <summary>
        /// 运输状态
        /// </summary>
        [Display(Name = "运输状态")]
        ReceiveStatus = 6,
        /// <summary>
        /// 物流方式
        /// </summary>
        [Display(Name = "物流方式")]
        LogisticsType = 7,
        /// <summary>
        /// 支付方式
        /// </summary>
        [Display(Name = "支付方式")]
        PaymentType = 8,
        /// <summary>
        /// 产品单位
        /// </summary>
        [Display(Name = "产品单位")]
        ProductUnit = 9,
    }
}
