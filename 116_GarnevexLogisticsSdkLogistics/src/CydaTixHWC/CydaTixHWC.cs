/*
 * Connects the provider base class to the CydaTix overseas-warehouse system. The constructor looks
 * up company info for the auth record's logistics company and hands it to the static system class.
 * Submit and channel listing forward there with the stored auth info.
 */
using System.Collections.Generic;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.CydaTixHWC
{
    internal class CydaTixHWC : Common.LogisticsProviderBase
    {
        private readonly ILogisticsCompanyInfo _companyInfo;

        public CydaTixHWC(ILogisticsAuthInfo logisticsAuthInfo)
            : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
            // CompanyInfo is a static field, so each constructed instance replaces the company
            // info that every CydaTixHWCSystem call uses.
            CydaTixHWCSystem.CompanyInfo = _companyInfo;
        }

        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // The null-conditional check rejects both a null request and a request with no order
            // info before any network call goes out.
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }

            return CydaTixHWCSystem.GetSubmitData(LogisticsAuthInfo, requestSubLogisticsData);
        }

        public override List<JsonChannel> GetLogisticsChannels()
        {
            return CydaTixHWCSystem.GetLogisticsChannels(LogisticsAuthInfo);
        }
    }
}
