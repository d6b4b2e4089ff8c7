/*
 * Adapts the common provider base to a carrier client that keeps its company info in one static
 * field. Each instance looks up its company info once. Before every call it writes that info into
 * the static field under a single process-wide lock and runs the call while still holding the
 * lock, so instances for different companies never see each other's info mid-call. The public
 * methods reject missing input with RequestParamException before any network call and otherwise
 * delegate to HualeiWMSSystem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.HualeiWMS
{
    internal class HualeiWMS : LogisticsProviderBase
    {
        /// <summary>
        /// Resolved once from the auth info's company, then copied into the static field before
        /// each call.
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;

        /// <summary>
        /// Static, so it is shared by every instance and serializes all calls into HualeiWMSSystem,
        /// including their HTTP round trips.
        /// </summary>
        private static readonly object CompanyInfoLock = new object();

        private T WithCompanyInfo<T>(Func<T> call)
        {
            lock (CompanyInfoLock)
            {
                HualeiWMSSystem.CompanyInfo = _companyInfo;
                // The call runs inside the lock, so no other instance can swap the static
                // CompanyInfo until this request finishes.
                return call();
            }
        }

        /// <summary>
        /// Sets the shared static CompanyInfo; each call re-applies this instance's CompanyInfo
        /// under a lock before reaching HualeiWMSSystem.
        /// </summary>
        public HualeiWMS(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
            lock (CompanyInfoLock)
            {
                HualeiWMSSystem.CompanyInfo = _companyInfo;
            }
        }

        /// <summary>
        /// 授权信息校验
        /// </summary>
        /// <returns></returns>
        public override IResponseAuthResult Auth()
        {
            // A null auth object and an empty config list both get the same AuthData_NULL error.
            if (LogisticsAuthInfo == null || !LogisticsAuthInfo.AuthInfo.Any())
            {
                throw new RequestParamException("AuthData_NULL", "授权账号不能为空,请填写授权账号重新授权!");
            }
            return WithCompanyInfo(() => HualeiWMSSystem.GetAuthResult(LogisticsAuthInfo));
        }

        /// <summary>
        /// 单订单推送
        /// </summary>
        /// <param name="requestSubLogisticsData"></param>
        /// <returns></returns>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // A null request and a request with no OrderInfo both fail with SubData_NULL.
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }
            return WithCompanyInfo(() => HualeiWMSSystem.GetSubmitData(LogisticsAuthInfo, requestSubLogisticsData));
        }

        /// <summary>
        /// 刷新运单
        /// </summary>
        /// <param name="requestRefreshData"></param>
        /// <returns></returns>
        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
        {
            if (requestRefreshData == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }

            // An empty or whitespace-only refresh number is rejected, because it is the reference
            // number the search request looks up.
            if (string.IsNullOrWhiteSpace(requestRefreshData.RefreshNo))
            {
                throw new RequestParamException("RefreshNo_NULL", "刷新单号不能为空!");
            }
            return WithCompanyInfo(() => HualeiWMSSystem.GetRefreshData(LogisticsAuthInfo, requestRefreshData));
        }

        /// <summary>
        /// 获取物流渠道
        /// </summary>
        /// <returns></returns>
        public override List<JsonChannel> GetLogisticsChannels()
        {
            // Takes no request object, so there is nothing to validate before delegating.
            return WithCompanyInfo(() => HualeiWMSSystem.GetLogisticsChannels(LogisticsAuthInfo));
        }
    }
}
