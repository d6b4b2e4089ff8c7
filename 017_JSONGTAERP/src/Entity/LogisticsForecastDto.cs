namespace JSON.GTA.ERP.Entity
{
    using System;
    using JSON.GTA.ERP.Enum;

    /// <summary>
    /// 物流预报记录
    /// </summary>
    public class LogisticsForecastDto
    {
        /// <summary>
        /// Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 订单Id
        /// </summary>
        public int OrderId { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreationTime { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime ModifiedTime { get; set; }

        /// <summary>
        /// 物流渠道Id
        /// </summary>
        public int LogisticsForecastChannelId { get; set; }

        /// <summary>
        /// 物流单号
        /// </summary>
        public string LogisticsNo { get; set; }

        /// <summary>
        /// 预报时间
        /// </summary>
        public DateTime LogisticsForecastTime { get; set; }

        /// <summary>
        /// 预报状态
        /// </summary>
        public LogisticsForecastStatus LogisticsForecastStatus { get; set; }

        /// <summary>
        /// 预报错误信息
        /// </summary>
        public string LogisticsForecastError { get; set; }
    }

    /// <summary>
    /// 物流预报编辑参数
    /// </summary>
    public class EditLogisticsForecastDto
    {
        /// <summary>
        /// 订单Id
        /// </summary>
        public int OrderId { get; set; }

        /// <summary>
        /// 预报时间
        /// </summary>
        public DateTime LogisticsForecastTime { get; set; }

        /// <summary>
        /// 预报状态
        /// </summary>
        public LogisticsForecastStatus LogisticsForecastStatus { get; set; }

        /// <summary>
        /// 预报错误信息
        /// </summary>
        public string LogisticsForecastError { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime ModifiedTime { get; set; }
    }

    /// <summary>
    /// 物流类型Dto
    /// </summary>
    public class LogisticsTypeDto
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 物流渠道代码（内部使用）
        /// </summary>
        public string LogisticsTypeCode { get; set; }

        /// <summary>
        /// 物流名称
        /// </summary>
        public string LogisticsTypeName { get; set; }

        /// <summary>
        /// 物流平台类型
        /// </summary>
        public PlatformType PlatformType { get; set; }
    }
}
