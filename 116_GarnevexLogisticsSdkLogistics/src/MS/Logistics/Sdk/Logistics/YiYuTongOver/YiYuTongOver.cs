/*
 * Validates SDK requests and forwards them to the static YiYuTongOverSystem. That system reads its
 * endpoints and company code from one static CompanyInfo. So each call takes CompanyInfoLock, sets
 * CompanyInfo to this instance's info, and runs the system call while still holding the lock. This
 * keeps concurrent providers for different companies from reading each other's settings. It also
 * means that calls from all instances run one at a time, including their network round trips.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Garnevex.Logistics.Sdk;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace MS.Logistics.Sdk.Logistics.YiYuTongOver
{
    /// <summary>
    /// Company info is resolved once per instance from the auth info's LogisticsCompany, and reused
    /// for every call.
    /// </summary>
    class YiYuTongOver: LogisticsProviderBase
    {    
        private readonly ILogisticsCompanyInfo _companyInfo;
        
        public YiYuTongOver(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
            // The static CompanyInfo is shared by every instance, so each call sets it again under
            // the system's lock before running.
            lock (YiYuTongOverSystem.CompanyInfoLock)
            {
                YiYuTongOverSystem.CompanyInfo = _companyInfo;
            }
        }

        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // Null request or order data throws RequestParamException before any lock is taken or
            // any network call is made.
            if (requestSubLogisticsData == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }
            if (requestSubLogisticsData.OrderInfo == null)
            {
                throw new RequestParamException("SubData_NULL", "提交订单数据不能为空!");
            }
            
            lock (YiYuTongOverSystem.CompanyInfoLock)
            {
                // Setting CompanyInfo and calling inside the same lock stops another instance from
                // replacing CompanyInfo in between. GetSubmitData reports service failures as a
                // result, not as an exception.
                YiYuTongOverSystem.CompanyInfo = _companyInfo;
                return YiYuTongOverSystem.GetSubmitData(LogisticsAuthInfo, requestSubLogisticsData);
            }
        }

        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
        {
            if (requestRefreshData == null)
            {
                throw new RequestParamException("Refresh_NULL", "刷新请求数据不能为空!");
            }
            // Whitespace-only refresh numbers are rejected, as well as null or empty ones.
            if (string.IsNullOrWhiteSpace(requestRefreshData.RefreshNo))
            {
                throw new RequestParamException("RefreshNo_NULL", "刷新单号不能为空!");
            }
            lock (YiYuTongOverSystem.CompanyInfoLock)
            {
                YiYuTongOverSystem.CompanyInfo = _companyInfo;
                return YiYuTongOverSystem.GetRefreshData(LogisticsAuthInfo, requestRefreshData);
            }
        }

        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            if (requestPrintData == null)
            {
                throw new RequestParamException("PrintData_NULL", "打印数据不能为空!");
            }
            // At least one print entry is required, and GetPrintResult sends only the first one.
            if (requestPrintData.PrintDatas == null || requestPrintData.PrintDatas.Any() == false)
            {
                throw new RequestParamException("PrintNo_Null", "打印单号不能为空!");
            }
            lock (YiYuTongOverSystem.CompanyInfoLock)
            {
                YiYuTongOverSystem.CompanyInfo = _companyInfo;
                return YiYuTongOverSystem.GetPrintResult(LogisticsAuthInfo, requestPrintData);
            }
        }

        public override List<JsonChannel> GetLogisticsChannels()
        {
            lock (YiYuTongOverSystem.CompanyInfoLock)
            {
                // Channel listing also needs CompanyInfo, because its Code decides whether any
                // channels are fetched.
                YiYuTongOverSystem.CompanyInfo = _companyInfo;
                return YiYuTongOverSystem.GetLogisticsChannels(LogisticsAuthInfo);
            }
        }
    }
}
