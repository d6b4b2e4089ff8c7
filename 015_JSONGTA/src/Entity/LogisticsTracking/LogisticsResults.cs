using JSON.GTA.Utilities;
using JSON.Trackers;
using JSON.Trackers.Entity;
using System;

namespace JSON.GTA.Entity.LogisticsTracking
{
    /// <summary>
    /// Snapshot of one order's tracking query. Number and Type are for the code that creates a
    /// result to set; nothing in the program creates one yet.
    /// </summary>
    public class LogisticsResults
    {
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// 获取订单号
        /// </summary>
        public string Number { get; set; }

        /// <summary>
        /// 获取物流方式
        /// </summary>
        public LogisticsType Type { get; set; }

        /// <summary>
        /// 始发地
        /// </summary>
        public string From { get; set; }

        /// <summary>
        /// 目的地
        /// </summary>
        public string To { get; set; }

        /// <summary>
        /// 物流状态标识
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// 获取物流状态
        /// </summary>
        public LogisticsStatus Status { get; set; }

        /// <summary>
        /// 物流状态
        /// </summary>
        public string StatusDesc { get; set; }

        /// <summary>
        /// 最晚的物流事件
        /// </summary>
        public LogisticsTrackingResult LatestEvent { get; set; }

        /// <summary>
        /// 始发地事件列表
        /// </summary>
        public LogisticsTrackingResult[] FromEventList { get; set; }

        /// <summary>
        /// 目的地事件列表
        /// </summary>
        public LogisticsTrackingResult[] ToEventList { get; set; }

        /// <summary>
        /// 获取查询时间
        /// </summary>
        public DateTime QueryTime
        {
            // Reads the clock on every access, so two reads of the same result can differ. This is
            // the time of the read, not of the query.
            get { return DateTime.Now; }
        }
    }
}
