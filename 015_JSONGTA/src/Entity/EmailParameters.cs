using System;
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 邮件参数
    /// </summary>
    [Flags]
    public enum EmailParameters
    {
        /// <summary>
        /// 发件人邮箱
        /// </summary>
        [Display(Name = "EmailParametersForSender", ResourceType = typeof(RSEntity))]
        Sender = 0x01,
        /// <summary>
        /// 日期
        /// </summary>
        [Display(Name = "EmailParametersForDate", ResourceType = typeof(RSEntity))]
        Date = 0x02,
        /// <summary>
        /// 姓名
        /// </summary>
        [Display(Name = "EmailParametersForName", ResourceType = typeof(RSEntity))]
        Name = 0x04,
        /// <summary>
        /// 物流单号
        /// </summary>
        [Display(Name = "EmailParametersForTrackingNumber", ResourceType = typeof(RSEntity))]
        TrackingNumber = 0x08,
        /// <summary>
        /// 物流公司名称
        /// </summary>
        [Display(Name = "EmailParametersForLogisticsCompany", ResourceType = typeof(RSEntity))]
        LogisticsCompany = 0x10,
        /// <summary>
        /// 最新物流时间
        /// </summary>
        [Display(Name = "EmailParametersForLastEventTime", ResourceType = typeof(RSEntity))]
        LastEventTime = 0x20,
        /// <summary>
        /// 最新物流信息
        /// </summary>
        [Display(Name = "EmailParametersForLastEventMessage", ResourceType = typeof(RSEntity))]
        LastEventMessage = 0x40,
        /// <summary>
        /// 批量跟踪的全部订单Id
        /// </summary>
        [Display(Name = "EmailParametersForOrderIds", ResourceType = typeof(RSEntity))]
        OrderIds = 0x80
    }
}
