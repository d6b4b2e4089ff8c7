/*
 * Maps one configured channel to logistics forecasting. LogisticsForecastChannel holds the mapped
 * channel code and a list of LogisticsForecastSupportConfig entries. Each entry pairs a carrier
 * enum with that carrier's own channel code.
 */
using System.Collections.Generic;
using Garnevex.Logistics.Sdk.Enums;

namespace Garnevex.Logistics.Sdk.Common.Model.LogisticsForecast
{
    public class LogisticsForecastChannel
    {
        /// <summary>
        /// 配置渠道运单预测映射渠道编码
        /// </summary>
        public string LogisticsForecastSmtChannelCode { get; set; }
        /// <summary>
        /// 物流预测支持列表
        /// </summary>
        public List<LogisticsForecastSupportConfig> LogisticsForecastSupportList { get; set; }
    }

    //渠道运单预测支持映射
    public class LogisticsForecastSupportConfig
    {
        /// <summary>
        /// 物流商
        /// </summary>
        public LogisticsCompanyEnum CompanyCode { get; set; }
        /// <summary>
        /// 渠道/物流预测渠道
        /// </summary>
        public string ChannelCode { get; set; }
    }
}
