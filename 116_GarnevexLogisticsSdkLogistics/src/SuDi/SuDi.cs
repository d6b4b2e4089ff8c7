/*
 * Adapts the shared provider base to the static SuDiSystem helper. The constructor resolves this
 * instance's company info from the auth info's company. Each operation then assigns that value to
 * SuDiSystem.CompanyInfo and calls the matching static method inside one lock, so the static
 * method reads the company info this instance set.
 */
using System.Collections.Generic;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.SuDi
{
    internal class SuDi : LogisticsProviderBase
    {
        private readonly ILogisticsCompanyInfo _companyInfo;
        /// <summary>
        /// The lock is static so that all instances wait on the same object; a per-instance lock
        /// would let another instance overwrite SuDiSystem.CompanyInfo between the assignment and
        /// the call that reads it.
        /// </summary>
        static readonly object CompanyInfoLock = new object();
        public SuDi(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
            // SuDiSystem holds the company info in a static shared by every SuDi instance, so
            // each call sets it again under a shared lock before running.
            lock (CompanyInfoLock)
            {
                SuDiSystem.CompanyInfo = _companyInfo;
            }
        }

        /// <summary>
        /// Unlike RefreshLogisticsNo, this passes the request to SuDiSystem without checking it
        /// first.
        /// </summary>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            lock (CompanyInfoLock)
            {
                SuDiSystem.CompanyInfo = _companyInfo;
                return SuDiSystem.GetSubmitData(LogisticsAuthInfo, requestSubLogisticsData);
            }
        }

        /// <summary>
        /// The request is checked before the lock is taken, so a null request or a blank RefreshNo
        /// throws RequestParamException without touching the shared state or waiting on other
        /// instances.
        /// </summary>
        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
        {
            if (requestRefreshData == null)
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            if (string.IsNullOrWhiteSpace(requestRefreshData.RefreshNo))
                throw new RequestParamException("RefreshNo_NULL", "刷新单号不能为空!");
            lock (CompanyInfoLock)
            {
                SuDiSystem.CompanyInfo = _companyInfo;
                return SuDiSystem.GetRefreshData(LogisticsAuthInfo, requestRefreshData);
            }
        }

        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            lock (CompanyInfoLock)
            {
                SuDiSystem.CompanyInfo = _companyInfo;
                return SuDiSystem.GetPrintResult(LogisticsAuthInfo, requestPrintData);
            }
        }

        /// <summary>
        /// 获取渠道
        /// </summary>
        /// <returns></returns>
        public override List<JsonChannel> GetLogisticsChannels()
        {
            lock (CompanyInfoLock)
            {
                SuDiSystem.CompanyInfo = _companyInfo;
                return SuDiSystem.GetLogisticsChannels(LogisticsAuthInfo);
            }
        }
    }
}
