/*
 * Chooses one carrier implementation when it is constructed and passes every later call to that
 * implementation. The authorisation's company becomes a class name, taken from ProviderNames where
 * the two differ. FindProvider searches this assembly for a concrete, non-obsolete
 * LogisticsProviderBase subclass with exactly that name. If none is found, the System from the
 * company's configuration info is tried, and if that fails too a LogisticsNotFoundException is
 * thrown. The public methods keep no state of their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Enums;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk
{
    /// <summary>
    /// 物流服务入口：按授权信息中的物流公司找到对应的提供者并转交调用
    /// </summary>
    public class LogisticsService
    {
        /// <summary>
        /// 类名与物流公司枚举名不同的提供者
        /// </summary>
        private static readonly Dictionary<LogisticsCompanyEnum, string> ProviderNames = new Dictionary<LogisticsCompanyEnum, string>
        {
            { LogisticsCompanyEnum.TikTokPackage, "TikTok" }
        };

        private readonly LogisticsProviderBase _provider;

        public LogisticsService(ILogisticsAuthInfo logisticsAuthInfo)
        {
            var company = logisticsAuthInfo.LogisticsCompany;
            string name;
            // Example: TikTokPackage looks for a class named "TikTok", while any other company,
            // such as DDY, looks for a class named after its enum value.
            if (!ProviderNames.TryGetValue(company, out name)) name = company.ToString();
            // 挂在第三方系统上的物流公司没有自己的提供者，由其配置中的所属系统承接
            var type = FindProvider(name) ?? FindProvider(CompanyInfoHelper.GetCompanyInfo(company)?.System);
            if (type == null)
                throw new LogisticsNotFoundException(company.ToString(), $"未找到物流公司{company}的实现");
            // The provider must have a public constructor that takes the auth info as its single
            // argument, or Activator throws here.
            _provider = (LogisticsProviderBase)Activator.CreateInstance(type, logisticsAuthInfo);
        }

        /// <summary>
        /// A null name matches no type, so a company with no configuration info or no System ends
        /// at the exception. If several namespaces hold a type with the same name, whichever
        /// GetTypes lists first is used.
        /// </summary>
        private static Type FindProvider(string name) => typeof(LogisticsService).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && !t.IsAbstract
            && typeof(LogisticsProviderBase).IsAssignableFrom(t) && !t.IsDefined(typeof(ObsoleteAttribute), false));

        public IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData) => _provider.SubMit(requestSubLogisticsData);

        public IResponsePrintResult Print(IRequestPrintData requestPrintData) => _provider.Print(requestPrintData);

        public IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData) => _provider.RefreshLogisticsNo(requestRefreshData);

        public List<JsonChannel> GetLogisticsChannels() => _provider.GetLogisticsChannels();

        public IResponseAuthResult Auth() => _provider.Auth();

        public IResponseRefreshAuthResult RefreshAuth() => _provider.RefreshAuth();

        public IResponseSubResult LogisticsForecast(IRequestSubData requestSubLogisticsData) => _provider.LogisticsForecast(requestSubLogisticsData);
    }
}
