/*
 * Flat carrier settings object built from an ILogisticsCompanyInfo. Convert copies the title and
 * both flags, and casts the code to an int, so the object keeps plain values rather than a
 * reference to the source.
 */
using System;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Enums;

namespace Garnevex.Logistics.Sdk.Common.Model.LogisticsCompany
{
    public class LogisticsCompanyConfig
    {
        /// <summary>
        /// Code
        /// </summary>
        public int Code { get; set; }
        /// <summary>
        /// Title
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 是否是物流预测物流商
        /// </summary>
        public bool IsForecast { get; set; }
        /// <summary>
        /// 是否海外物流商
        /// </summary>
        public bool IsOverseas { get; set; }

        /// <summary>
        /// Reads info directly with no null check, so passing null throws NullReferenceException.
        /// </summary>
        public static LogisticsCompanyConfig Convert(ILogisticsCompanyInfo info)
        {
            return new LogisticsCompanyConfig()
            {
                Code = (int)info.Code,
                Title = info.Title,
                IsForecast = info.IsForecast,
                IsOverseas = info.IsOverseas
            };
        }
    }
}
