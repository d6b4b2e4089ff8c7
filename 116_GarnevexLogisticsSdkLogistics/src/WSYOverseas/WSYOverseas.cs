/*
 * Connects the provider base class to the WSY overseas system. The constructor resolves company
 * info for the auth record's logistics company and stores it in the static
 * WSYOverseasSystem.CompanyInfo. Submit, tracking-number refresh and channel listing forward there
 * with the stored auth info.
 */
using System.Collections.Generic;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.WSYOverseas
{
    internal class WSYOverseas : Common.LogisticsProviderBase
    {
        private readonly ILogisticsCompanyInfo _companyInfo;
        public WSYOverseas(ILogisticsAuthInfo logisticsAuthInfo)
            : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
            WSYOverseasSystem.CompanyInfo = _companyInfo;
        }

        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // A null request and a request without order info both fail here, before any call goes
            // out.
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }

            return WSYOverseasSystem.GetSubmitData(LogisticsAuthInfo, requestSubLogisticsData);
        }

        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
        {
            if (requestRefreshData == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }
            // Refresh needs a request and a refresh number that is not null, empty or whitespace.
            // Each of these cases throws its own error code.
            if (string.IsNullOrWhiteSpace(requestRefreshData.RefreshNo))
            {
                throw new RequestParamException("RefreshNo_NULL", "刷新单号不能为空!");
            }

            return WSYOverseasSystem.GetRefreshData(LogisticsAuthInfo, requestRefreshData);
        }

        public override List<JsonChannel> GetLogisticsChannels()
        {
            return WSYOverseasSystem.GetLogisticsChannels(LogisticsAuthInfo);
        }
    }
}
