/*
 * Adapts one carrier account to the shared NueMenSystem calls. Each public operation checks its
 * request, then takes a single static lock, writes this instance's company info into
 * NueMenSystem.CompanyInfo and makes the call, so another instance cannot change the static value
 * between the write and the call it serves. The company info is resolved once in the constructor
 * from the auth info's company and reused for every call. Printing is refused locally for a fixed
 * set of company codes without taking the lock.
 */
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Enums;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;
using System.Collections.Generic;
using System.Linq;

namespace Garnevex.Logistics.Sdk.Logistics.NueMen
{
    internal class NueMen : LogisticsProviderBase
    {
        /// <summary>
        /// 物流接口公司信息
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;
        /// <summary>
        /// Static, so one lock is shared by every NueMen instance; it guards both the write to
        /// NueMenSystem.CompanyInfo and the call that reads it.
        /// </summary>
        static readonly object CompanyInfoLock = new object();

        public NueMen(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
            // NueMenSystem holds the company info in a static shared by every carrier on this
            // system, so each call sets it again under a shared lock before running.
            lock (CompanyInfoLock)
            {
                NueMenSystem.CompanyInfo = _companyInfo;
            }
        }

        public override IResponseSubResult SubMit(Common.Common.IRequestSubData requestSubLogisticsData)
        {
            // The null-conditional covers both a null request and a request without OrderInfo;
            // either is rejected before the lock is taken.
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }
            lock (CompanyInfoLock)
            {
                NueMenSystem.CompanyInfo = _companyInfo;
                return NueMenSystem.GetSubmitData(LogisticsAuthInfo, requestSubLogisticsData);
            }
        }

        public override Common.Common.IResponseSubResult LogisticsForecast(IRequestSubData requestSubLogisticsData)
        {
            if (requestSubLogisticsData == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }
            // Forecast needs an existing tracking number, so a null OrderInfo, a null TrackingNo
            // and an empty string all fail here.
            if (string.IsNullOrEmpty(requestSubLogisticsData.OrderInfo?.TrackingNo))
            {
                throw new RequestParamException("TrackingNoa_NullOrEmpty", "运单号不能为空!");
            }

            lock (CompanyInfoLock)
            {
                NueMenSystem.CompanyInfo = _companyInfo;
                return NueMenSystem.LogisticsForecast(LogisticsAuthInfo, requestSubLogisticsData);
            }
        }

        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
        {
            if (requestRefreshData == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }
            // Whitespace-only refresh numbers are rejected too, unlike the IsNullOrEmpty check in
            // LogisticsForecast.
            if (string.IsNullOrWhiteSpace(requestRefreshData.RefreshNo))
            {
                throw new RequestParamException("RefreshNo_NULL", "刷新单号不能为空!");
            }
            lock (CompanyInfoLock)
            {
                NueMenSystem.CompanyInfo = _companyInfo;
                return NueMenSystem.GetRefreshData(LogisticsAuthInfo, requestRefreshData);
            }
        }

        public override Common.Common.IResponsePrintResult Print(Common.Common.IRequestPrintData requestPrintData)
        {
            if (requestPrintData == null)
            {
                throw new RequestParamException("PrintData_NULL", "请求数据不能为空!");
            }
            if (requestPrintData.PrintDatas == null || !requestPrintData.PrintDatas.Any())
            {
                throw new RequestParamException("PrintNo_Null", "打印单号不能为空!");
            }

            LogisticsCompanyEnum code = _companyInfo.Code;
            // These four codes get a result carrying only an error message, with IsSuccess not
            // set, and no remote call is made; any other code falls through to the print call
            // under the lock.
            switch (code)
            {
                case LogisticsCompanyEnum.AirToAbroad:
                case LogisticsCompanyEnum.ChinaPostECS:
                case LogisticsCompanyEnum.ChinaPostRZ:
                case LogisticsCompanyEnum.小度相对云仓:
                    {
                        ResponsePrintResult responsePrintResult = new ResponsePrintResult();
                        responsePrintResult.ErrorMessages = "该物流商暂未开放打印服务";
                        return responsePrintResult;
                    }

            }

            lock (CompanyInfoLock)
            {
                NueMenSystem.CompanyInfo = _companyInfo;
                return NueMenSystem.GetPrintResult(LogisticsAuthInfo, requestPrintData);
            }
        }

        public override List<JsonChannel> GetLogisticsChannels()
        {
            // There is no request to validate here; the channel list depends only on the auth info
            // and the company info set just before the call.
            lock (CompanyInfoLock)
            {
                NueMenSystem.CompanyInfo = _companyInfo;
                return NueMenSystem.GetLogisticsChannels(LogisticsAuthInfo);
            }
        }
    }
}
