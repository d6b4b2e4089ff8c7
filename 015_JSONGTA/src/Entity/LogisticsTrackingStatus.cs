using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 物流监控状态
    /// </summary>
    public enum LogisticsTrackingStatus
    {
        /// <summary>
        /// 运输中
        /// </summary>
        [Display(Name = "运输中")]
        Transport,
        /// <summary>
        /// 已到达
        /// </summary>
        [Display(Name = "已到达")]
        Delivery
    }
}
