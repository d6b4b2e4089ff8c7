/*
 * Three small static helpers: a cache of appSettings reads, a logger that posts an object as JSON,
 * and the holder of the loaded carrier configurations. The cache and the configuration list live
 * for the whole process, so a value read once is reused by every later call.
 */
using System.Collections.Concurrent;
using System.Configuration;
using Garnevex.Logistics.Sdk.Model;

namespace Garnevex.Logistics.Sdk.Common
{
    /// <summary>
    /// appSettings 读取缓存
    /// </summary>
    internal static class AppSettingsCache
    {
        private static readonly ConcurrentDictionary<string, string> Values = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// The first read for a key is stored, even a null one, so later edits to appSettings are
        /// not seen until restart; a null key throws. Under a race the factory may run twice, but
        /// only one value is kept.
        /// </summary>
        public static string Get(string key) => Values.GetOrAdd(key, k => ConfigurationManager.AppSettings[k]);
    }

    /// <summary>
    /// 把日志对象以 JSON 提交到日志服务
    /// </summary>
    internal static class Logger
    {
        public static void Log(string host, object data)
        {
            // Every failure is swallowed, so a logging fault never reaches the caller and is never
            // reported.
            try
            {
                Common.HTTP.RequestLogisticsInfo.HttpWebClient(host, new RequestHeadData { ContentType = "application/json" }, Newtonsoft.Json.JsonConvert.SerializeObject(data));
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// 已加载的物流公司配置
    /// </summary>
    internal static class GtaConfigReader
    {
        private static System.Collections.Generic.List<Common.ILogisticsCompanyInfo> _companyInfos = new System.Collections.Generic.List<Common.ILogisticsCompanyInfo>();

        /// <summary>
        /// Replaces the whole list rather than merging into it.
        /// </summary>
        public static void AddCompanyInfos(System.Collections.Generic.List<Common.ILogisticsCompanyInfo> companyInfos) => _companyInfos = companyInfos;

        public static Common.ILogisticsCompanyInfo GetCompanyInfo(Enums.LogisticsCompanyEnum company)
        {
            // An empty list makes CompanyInfoHelper.GetAll run first. If the list stays empty, the
            // lookup returns null.
            if (_companyInfos.Count == 0) CompanyInfoHelper.GetAll();
            // Takes the first match by Code, so a duplicate code later in the list is ignored.
            return System.Linq.Enumerable.FirstOrDefault(_companyInfos, c => c.Code == company);
        }
    }
}
