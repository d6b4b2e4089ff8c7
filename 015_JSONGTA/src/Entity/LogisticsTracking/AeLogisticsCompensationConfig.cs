namespace JSON.GTA.Entity.LogisticsTracking
{
    /// <summary>
    /// Compensation rules for one logistics service. The day fields are nullable, so a null means
    /// that stage has no limit here.
    /// </summary>
    public class AeLogisticsCompensationConfig
    {
        public int Id { get; set; }
        /// <summary>
        /// 物流服务
        /// </summary>
        public string LogisticsService { get; set; }
        /// <summary>
        /// 物流名称
        /// </summary>
        public string LogisticsName { get; set; }

        /// <summary>
        /// 国家
        /// </summary>
        public string Countrys { get; set; }
        /// <summary>
        /// 筛选国家
        /// </summary>
        public string FilterCountrys { get; set; }
        /// <summary>
        /// 到达货代
        /// </summary>
        public int? ArriveAirlineDay { get; set; }
        /// <summary>
        /// 目的国家
        /// </summary>
        public int? DestinationCountryDay { get; set; }
        /// <summary>
        /// 妥投时间
        /// </summary>
        public int? DelieveredDay { get; set; }
        /// <summary>
        /// 优先级
        /// </summary>
        public byte? Priority { get; set; }

        /// <summary>
        /// 赔偿原因
        /// </summary>
        public string CompensationReason { get; set; }
    }
}
