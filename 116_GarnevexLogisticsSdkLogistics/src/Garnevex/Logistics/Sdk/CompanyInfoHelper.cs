/*
 * Gives providers company settings and background logging of their HTTP exchanges. GetCompanyInfo
 * delegates to GtaConfigReader. GetAll loads the full list from CompanyInfoConfig on first use and
 * registers it with GtaConfigReader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Enums;
using Garnevex.Logistics.Sdk.Logistics;

namespace Garnevex.Logistics.Sdk
{
    internal static class CompanyInfoHelper
    {
        static readonly object _lock = new object();
        static List<ILogisticsCompanyInfo> _companyInfos = new List<ILogisticsCompanyInfo>();

        public static ILogisticsCompanyInfo GetCompanyInfo(LogisticsCompanyEnum logisticsCompanyEnum)
        {
            return GtaConfigReader.GetCompanyInfo(logisticsCompanyEnum);
        }

        public static List<ILogisticsCompanyInfo> GetAll()
        {
            _companyInfos = _companyInfos ?? new List<ILogisticsCompanyInfo>();
            if (_companyInfos.Any() == false)
            {
                lock (_lock)
                {
                    // The check is repeated inside the lock so that two threads cannot both load
                    // the list. If the loaded list is empty, later calls load it again.
                    if (_companyInfos.Any() == false)
                    {
                        _companyInfos = CompanyInfoConfig.GetLogisticsList();                        
                        GtaConfigReader.AddCompanyInfos(_companyInfos);
                    }
                }
            }
            return _companyInfos;
        }


        public static void LogAsyncObjData(object requestObj, object requestHttpObj, object resultHttpObj)
        {
            string LogHost = AppSettingsCache.Get("LogHost");
            // Without a LogHost setting, nothing is logged.
            if (!string.IsNullOrWhiteSpace(LogHost))
            {
                var requestHttpText = requestHttpObj as string;
                if (requestHttpText != null)
                {
                    // For string request bodies, any checkCode value is replaced with *** before
                    // logging, e.g. "checkCode": "abc" becomes "checkCode": "***".
                    requestHttpObj = Regex.Replace(requestHttpText, "(\"checkCode\"\\s*:\\s*\")[^\"]*(\")", "$1***$2");
                }
                // Logging runs on a thread-pool thread, so the HTTP caller does not wait for it.
                System.Threading.ThreadPool.QueueUserWorkItem(obj =>
                {
                    Logger.Log(LogHost, new
                    {
                        Request = requestObj,
                        RequestHttp = requestHttpObj,
                        ResultHttp = resultHttpObj
                    });
                });
            }
        }
    }
}
