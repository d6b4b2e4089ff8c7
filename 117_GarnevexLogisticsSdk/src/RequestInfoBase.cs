/*
 * Abstract base for request types. It holds the auth info, channel code and company enum that the
 * print, refresh and submit requests in this SDK inherit.
 */
using Garnevex.Logistics.Sdk;
using Garnevex.Logistics.Sdk.Enums;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk
{
    /// <summary>
    /// 基础请求实现类
    /// </summary>
    public abstract class RequestInfoBase : IRequestInfo
    {
        /// <summary>
        /// Typed as the interface, so any ILogisticsAuthInfo implementation, such as
        /// LogisticsAuthInfo, fits here.
        /// </summary>
        public ILogisticsAuthInfo LogisticsAuthInfo
        {
            get; set;
        }

        public string ChannelCode
        {
            get; set;
        }

        /// <summary>
        /// 物流公司代码
        /// </summary>
        public LogisticsCompanyEnum CompanyCode
        {
            get; set;
        }
    }
}
