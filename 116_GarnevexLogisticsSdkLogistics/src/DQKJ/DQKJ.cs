/*
 * Adapts the shared logistics-provider contract to the DQKJ carrier by checking each request's
 * required fields and handing it to the static DQKJSystem helpers. The constructor looks up the
 * company configuration for the auth info's company and also writes it into
 * DQKJSystem.CompanyInfo. Submit, refresh and print read their endpoint URIs from that static
 * field, so an instance must be built before those calls are made. Invalid input is rejected with
 * RequestParamException before any HTTP call, and channel listing passes the instance's own copy
 * of the configuration.
 */
using System.Collections.Generic;
using System.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.DQKJ
{
    class DQKJ : LogisticsProviderBase
    {
        private readonly ILogisticsCompanyInfo _companyInfo;

        public DQKJ(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            // Kept per instance for GetLogisticsChannels, but the static copy on the next line is
            // shared by every instance. The most recently constructed DQKJ therefore decides which
            // endpoints all static submit, refresh and print calls use.
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
            DQKJSystem.CompanyInfo = _companyInfo;
        }

        public override Common.Common.IResponseSubResult SubMit(Common.Common.IRequestSubData requestSubLogisticsData)
        {
            // The null-conditional check rejects both a null request and a request without
            // OrderInfo, with the same SubData_NULL code.
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }
            return DQKJSystem.GetSubmitData(LogisticsAuthInfo, requestSubLogisticsData);
        }

        public override IResponseRefreshResult RefreshLogisticsNo(Common.Common.IRequestRefreshData requestRefreshData)
        {
            if (requestRefreshData == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }
            if (string.IsNullOrWhiteSpace(requestRefreshData.RefreshNo))
            {
                throw new RequestParamException("RefreshNo_NULL", "刷新单号不能为空!");
            }
            return DQKJSystem.GetRefreshData(LogisticsAuthInfo, requestRefreshData);
        }
        public override List<JsonChannel> GetLogisticsChannels()
        {
            return DQKJSystem.GetLogisticsChannels(_companyInfo);
        }

        public override Common.Common.IResponsePrintResult Print(Common.Common.IRequestPrintData requestPrintData)
        {
            if (requestPrintData == null)
            {
                throw new RequestParamException("PrintData_NULL", "请求数据不能为空!");
            }
            // An empty PrintDatas list is rejected here because the print helper indexes the first
            // element directly.
            if (requestPrintData.PrintDatas == null || !requestPrintData.PrintDatas.Any())
            {
                throw new RequestParamException("PrintNo_Null", "打印单号不能为空!");
            }
            return DQKJSystem.GetPrintResult(requestPrintData);
        }
    }
}
