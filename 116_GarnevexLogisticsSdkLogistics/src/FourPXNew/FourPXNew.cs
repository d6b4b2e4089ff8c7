/*
 * Adapts the FourPX provider to the LogisticsProviderBase contract by checking each request and
 * forwarding it to static methods on FourPXNewSystem. The company info is looked up once in the
 * constructor and kept per instance. Submit, refresh and print write it to the static
 * FourPXNewSystem.CompanyInfo and make the call under one shared lock. Auth, refresh-auth and
 * channel listing pass the stored company info as an argument and take no lock.
 */
using System.Collections.Generic;
using System.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;

namespace Garnevex.Logistics.Sdk.Logistics.FourPXNew
{
    class FourPXNew : LogisticsProviderBase
    {
        /// <summary>
        /// Resolved once from the auth info's company and reused by every call on this instance.
        /// </summary>
        readonly ILogisticsCompanyInfo _companyInfo;
        /// <summary>
        /// Static so that every instance shares one lock, which ties each write of
        /// FourPXNewSystem.CompanyInfo to the call that reads it.
        /// </summary>
        static readonly object CompanyInfoLock = new object();

        public FourPXNew(Properties.ILogisticsAuthInfo logisticsAuthInfo)
            : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
            // This sets a static on FourPXNewSystem, so calls that rely on it set it again under a
            // shared lock before running.
            lock (CompanyInfoLock)
            {
                FourPXNewSystem.CompanyInfo = _companyInfo;
            }
        }

        public override IResponseAuthResult Auth()
        {
            // Rejects a missing auth object or an empty AuthInfo collection before any token
            // request is built.
            if (LogisticsAuthInfo == null || LogisticsAuthInfo.AuthInfo.Any() == false)
            {
                throw new RequestParamException("AuthData_NULL", "授权账号不能为空,请填写授权账号重新授权!");
            }
            return FourPXNewSystem.GetAuthResult(LogisticsAuthInfo, _companyInfo);
        }

        public override IResponseRefreshAuthResult RefreshAuth()
        {
            if (LogisticsAuthInfo == null || LogisticsAuthInfo.AuthInfo.Any() == false)
            {
                throw new RequestParamException("AuthData_NULL", "授权账号不能为空,请填写授权账号重新授权!");
            }
            return FourPXNewSystem.GetRefreshAuthResult(LogisticsAuthInfo, _companyInfo);
        }

        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // The null-conditional catches both a null request and a request without OrderInfo in
            // one test.
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }
            // The assignment and the call must stay in the same lock block; releasing it between
            // them would let another instance overwrite CompanyInfo before GetSubmitData reads it.
            lock (CompanyInfoLock)
            {
                FourPXNewSystem.CompanyInfo = _companyInfo;
                return FourPXNewSystem.GetSubmitData(LogisticsAuthInfo, requestSubLogisticsData);
            }
        }

        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
        {
            if (requestRefreshData == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }
            // Whitespace-only refresh numbers are rejected as well as null or empty ones.
            if (string.IsNullOrWhiteSpace(requestRefreshData.RefreshNo))
            {
                throw new RequestParamException("RefreshNo_NULL", "刷新单号不能为空!");
            }
            lock (CompanyInfoLock)
            {
                FourPXNewSystem.CompanyInfo = _companyInfo;
                return FourPXNewSystem.GetRefreshData(LogisticsAuthInfo, requestRefreshData);
            }
        }

        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            if (requestPrintData == null)
            {
                throw new RequestParamException("PrintData_NULL", "请求数据不能为空!");
            }
            // At least one print entry is required.
            if (requestPrintData.PrintDatas == null || requestPrintData.PrintDatas.Any() == false)
            {
                throw new RequestParamException("PrintNo_Null", "打印单号不能为空!");
            }
            lock (CompanyInfoLock)
            {
                FourPXNewSystem.CompanyInfo = _companyInfo;
                return FourPXNewSystem.GetPrintResult(LogisticsAuthInfo, requestPrintData);
            }
        }

        public override List<JsonChannel> GetLogisticsChannels()
        {

            // No lock is taken here because the company info is passed directly.
            return FourPXNewSystem.GetLogisticsChannels(LogisticsAuthInfo, _companyInfo);
        }
    }
}
