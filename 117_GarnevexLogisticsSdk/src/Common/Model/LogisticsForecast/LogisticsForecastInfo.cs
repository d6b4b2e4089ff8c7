/*
 * Forecasting status for one carrier: two flags for forecast support and number submission, and
 * the JsonChannel entries that have forecasting enabled.
 */
using System.Collections.Generic;
using Garnevex.Logistics.Sdk.Enums;
using Garnevex.Logistics.Sdk.Model;

namespace Garnevex.Logistics.Sdk.Common.Model.LogisticsForecast
{
    public class LogisticsForecastInfo
    {
        /// <summary>
        /// 物流商
        /// </summary>
        public LogisticsCompanyEnum CompanyCode { get; set; }
        /// <summary>
        /// 物流商是否支持物流预测
        /// </summary>
        public bool IsSupportLogisticsForecast { get; set; }
        /// <summary>
        /// 物流商是否支持单号申请
        /// </summary>
        public bool IsSupportSubmitLogisticsForecast { get; set; }
        /// <summary>
        /// 物流商已开启预测的渠道
        /// </summary>
        public List<JsonChannel> Channels { get; set; }
    }
}
