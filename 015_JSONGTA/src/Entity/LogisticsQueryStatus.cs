using System;
using System.ComponentModel.DataAnnotations;
namespace JSON.GTA.Entity
{
    /// <summary>
    /// 物流查询状态
    /// </summary>
    [Flags]
    public enum LogisticsQueryStatus
    {
        /// <summary>
        /// 没有查到
        /// </summary>
        [Display(Name = "没有查到")]
        NotQuery = 0x01,
        /// <summary>
        /// 运输途中
        /// </summary>
        [Display(Name = "运输途中")]
        Transit = 0x02,
        /// <summary>
        /// 到达待取
        /// </summary>
        [Display(Name = "到达待取")]
        ArrivalWaiting = 0x04,
        /// <summary>
        /// 已签收
        /// </summary>
        [Display(Name = "已签收")]
        Delivered = 0x08,
        /// <summary>
        /// 等待查询
        /// </summary>
        [Display(Name = "等待查询")]
        WaitQuery = 0x10,
        /// <summary>
        /// 查询中
        /// </summary>
        [Display(Name = "查询中")]
        Querying = 0x20,
        /// <summary>
        /// 查询出错
        /// </summary>
        [Display(Name = "查询出错")]
        Error = 0x40,
        /// <summary>
        /// 可能异常
        /// </summary>
        [Display(Name = "可能异常")]
        Returned = 0x80,
        /// <summary>
        /// 全部
        /// </summary>
        [Display(Name = "全部")]
        All = 0xFF
    }
}
