/*
 * Plugs the YL service into the provider base: the constructor resolves company info from the auth
 * info, and each operation checks its request's required parts before forwarding the work to
 * YLSystem's static methods.
 */
using System.Collections.Generic;
using System.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.YL
{
    class YL : LogisticsProviderBase
    {
        private readonly ILogisticsCompanyInfo _companyInfo;

        public YL(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
            // YLSystem.CompanyInfo is static, so all YL instances share it and the most recently
            // constructed instance decides which company settings YLSystem uses.
            YLSystem.CompanyInfo = _companyInfo;
        }
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // A null request and a request with null OrderInfo both raise RequestParamException
            // before any network call.
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }
            return YLSystem.GetSubmitData(LogisticsAuthInfo, requestSubLogisticsData);
        }


        public override List<JsonChannel> GetLogisticsChannels()
        {
            return YLSystem.GetLogisticsChannels(LogisticsAuthInfo);
        }


        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            if (requestPrintData == null)
            {
                throw new RequestParamException("PrintData_NULL", "请求数据不能为空!");
            }
            // Printing needs at least one PrintDatas entry; a null or empty list is rejected here.
            if (requestPrintData.PrintDatas == null || !requestPrintData.PrintDatas.Any())
            {
                throw new RequestParamException("PrintNo_Null", "打印单号不能为空!");
            }
            return YLSystem.GetPrintResult(requestPrintData);
        }
    }
}
