/*
 * Connects the provider base class to the HYExpress system. The constructor resolves company info
 * for the auth record's logistics company and stores it in the static HYExpressSystem.CompanyInfo.
 * Submit, label printing and channel listing forward there with the stored auth info after
 * checking their input.
 */
using System.Collections.Generic;
using System.Linq;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.HYExpress
{
    internal class HYExpress : Common.LogisticsProviderBase
    {
        private readonly ILogisticsCompanyInfo _companyInfo;

        public HYExpress(ILogisticsAuthInfo logisticsAuthInfo)
            : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
            HYExpressSystem.CompanyInfo = _companyInfo;
        }

        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // The null-conditional check rejects a null request and a request without order info
            // alike.
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }

            return HYExpressSystem.GetSubmitData(LogisticsAuthInfo, requestSubLogisticsData);
        }

        /// <summary>
        /// Printing needs a request and at least one print data entry. Each missing case throws its
        /// own error code before any call goes out.
        /// </summary>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            if (requestPrintData == null)
            {
                throw new RequestParamException("PrintData_NULL", "请求数据不能为空!");
            }
            if (requestPrintData.PrintDatas == null || !requestPrintData.PrintDatas.Any())
            {
                throw new RequestParamException("PrintNo_Null", "打印单号不能为空!");
            }

            return HYExpressSystem.GetPrintResult(LogisticsAuthInfo, requestPrintData);
        }

        public override List<JsonChannel> GetLogisticsChannels()
        {
            return HYExpressSystem.GetLogisticsChannels(LogisticsAuthInfo);
        }
    }
}
