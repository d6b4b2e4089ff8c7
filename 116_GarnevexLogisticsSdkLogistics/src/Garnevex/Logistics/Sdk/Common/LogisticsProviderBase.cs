/*
 * Base for carrier providers. Every operation is virtual and by default throws
 * NotSupportedException naming the carrier. A subclass overrides only what its carrier offers, and
 * callers get a clear failure for the rest. CompanyInfo is looked up again on each access, using
 * the carrier named in the auth info.
 */
using System;
using System.Collections.Generic;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Common
{
    /// <summary>
    /// 物流提供者基类：各物流公司按需重写下单、打印、刷新单号、渠道、授权与预报
    /// </summary>
    public abstract class LogisticsProviderBase
    {
        protected LogisticsProviderBase(ILogisticsAuthInfo logisticsAuthInfo)
        {
            // Stored once; every later operation reads the carrier from it.
            LogisticsAuthInfo = logisticsAuthInfo;
        }

        /// <summary>
        /// 授权信息
        /// </summary>
        public ILogisticsAuthInfo LogisticsAuthInfo { get; }

        /// <summary>
        /// 物流公司配置
        /// </summary>
        protected ILogisticsCompanyInfo CompanyInfo => Sdk.CompanyInfoHelper.GetCompanyInfo(LogisticsAuthInfo.LogisticsCompany);

        /// <summary>
        /// The default for all seven operations: each call builds a new exception through
        /// NotSupported.
        /// </summary>
        public virtual IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData) => throw NotSupported();

        public virtual IResponsePrintResult Print(IRequestPrintData requestPrintData) => throw NotSupported();

        public virtual IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData) => throw NotSupported();

        public virtual List<JsonChannel> GetLogisticsChannels() => throw NotSupported();

        public virtual IResponseAuthResult Auth() => throw NotSupported();

        public virtual IResponseRefreshAuthResult RefreshAuth() => throw NotSupported();

        public virtual IResponseSubResult LogisticsForecast(IRequestSubData requestSubLogisticsData) => throw NotSupported();

        /// <summary>
        /// With null auth info, nothing precedes the text in the message, and no
        /// NullReferenceException is thrown.
        /// </summary>
        private NotSupportedException NotSupported() => new NotSupportedException($"{LogisticsAuthInfo?.LogisticsCompany}不支持此操作");
    }
}
