/*
 * Validates requests for one carrier and hands each operation to QufahuoSystem, passing the auth
 * info kept by the base class. The constructor resolves the company info from the auth info's
 * LogisticsCompany and stores it on QufahuoSystem before any delegating call can run. SubMit,
 * RefreshLogisticsNo and Print reject bad input by throwing RequestParamException rather than by
 * returning a failed result object.
 */
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Properties;
using System.Collections.Generic;
using System.Linq;
using Garnevex.Logistics.Sdk.Model;

namespace Garnevex.Logistics.Sdk.Logistics.Qufahuo
{
    /// <summary>
    /// 渠发货
    /// </summary>
    class Qufahuo : LogisticsProviderBase
    {
        /// <summary>
        /// 物流公司
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;

        public Qufahuo(ILogisticsAuthInfo logisticsAuthInfo)
            : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
            // Each new instance overwrites QufahuoSystem.CompanyInfo with its own company info,
            // and the delegate calls below read that value.
            QufahuoSystem.CompanyInfo = _companyInfo;
        }

        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // The null-conditional makes a null request and a request whose OrderInfo is null
            // raise the same SubData_NULL error.
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }
            return QufahuoSystem.GetSubmitData(LogisticsAuthInfo, requestSubLogisticsData);
        }

        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
        {
            if (requestRefreshData == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }
            // A refresh number that is only whitespace is rejected, as well as a null or empty
            // one.
            if (string.IsNullOrWhiteSpace(requestRefreshData.RefreshNo))
            {
                throw new RequestParamException("RefreshNo_NULL", "刷新单号不能为空!");
            }
            return QufahuoSystem.GetRefreshData(LogisticsAuthInfo, requestRefreshData);
        }

        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            if (requestPrintData == null)
            {
                throw new RequestParamException("PrintData_NULL", "请求数据不能为空!");
            }
            // A null PrintDatas and an empty one are both rejected before any call goes out.
            if (requestPrintData.PrintDatas == null || !requestPrintData.PrintDatas.Any())
            {
                throw new RequestParamException("PrintNo_Null", "打印单号不能为空!");
            }
            return QufahuoSystem.GetPrintResult(LogisticsAuthInfo, requestPrintData);
        }

        public override List<JsonChannel> GetLogisticsChannels()
        {
            // Takes no request, so nothing is checked; the channel list comes straight from
            // QufahuoSystem using the stored auth info.
            return QufahuoSystem.GetLogisticsChannels(LogisticsAuthInfo);
        }
    }
}
