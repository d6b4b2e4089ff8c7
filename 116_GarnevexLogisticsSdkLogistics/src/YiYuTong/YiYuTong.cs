/*
 * Adapts the YiYuTong carrier to the SDK's common provider contract by passing every operation to
 * the shared YiYuTongOverSystem. The constructor resolves company info from the auth info's
 * LogisticsCompany. Each operation then reassigns that value to the static
 * YiYuTongOverSystem.CompanyInfo and makes its call inside one lock on CompanyInfoLock, so no
 * other holder of that lock can swap the value between the assignment and the call. Input checks
 * run before the lock is taken, so bad input fails without touching shared state.
 */
using System.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;
using MS.Logistics.Sdk.Logistics.YiYuTongOver;

namespace Garnevex.Logistics.Sdk.Logistics.YiYuTong
{
    /// <summary>
    /// Each public method checks its input, throws RequestParamException with a code and message
    /// when it is missing or empty, and hands the request with the stored auth info to
    /// YiYuTongOverSystem.
    /// </summary>
    internal class YiYuTong : LogisticsProviderBase
    {
        /// <summary>
        /// Resolved once per instance and kept, so every call can restore it into the shared
        /// static, which another instance may have overwritten since.
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;

        public YiYuTong(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
            // YiYuTongOverSystem.CompanyInfo is a static value shared with the YiYuTongOver
            // carriers, so each call below sets it again under the system's lock before running.
            lock (YiYuTongOverSystem.CompanyInfoLock)
            {
                // Each method below assigns this again before calling, so this assignment only
                // leaves the static pointing at this instance's company after construction.
                YiYuTongOverSystem.CompanyInfo = _companyInfo;
            }
        }

        #region 提交订单接口（下单接口）
        /// <summary>
        /// 提交订单接口（下单接口）
        /// </summary>
        /// <param name="requestSubLogisticsData"></param>
        /// <returns></returns>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            if (requestSubLogisticsData == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }

            // Only the null case is checked here; the order's fields are passed on unchecked.
            if (requestSubLogisticsData.OrderInfo == null)
            {
                throw new RequestParamException("SubOrderData_NULL", "提交订单数据不能为空!");
            }

            lock (YiYuTongOverSystem.CompanyInfoLock)
            {
                // The assignment and the call must stay in the same lock block; if they were
                // split, a concurrent caller could change CompanyInfo before GetSubmitData runs.
                YiYuTongOverSystem.CompanyInfo = _companyInfo;
                return YiYuTongOverSystem.GetSubmitData(LogisticsAuthInfo, requestSubLogisticsData);
            }
        }
        #endregion

        #region 更新运单号（查预报，刷新物流单号）
        /// <summary>
        /// 更新运单号（查预报，刷新物流单号）
        /// </summary>
        /// <param name="requestRefreshData"></param>
        /// <returns></returns>
        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
        {
            if (requestRefreshData == null)
            {
                // Uses the same SubData_NULL code as SubMit, so the code alone does not tell which
                // operation got the null request.
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }

            // IsNullOrWhiteSpace also rejects blank values such as "  ". The TrackingNo check in
            // LogisticsForecast uses IsNullOrEmpty, so a whitespace-only value passes there.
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
        #endregion

        #region 打印面单
        /// <summary>
        ///  打印面单
        /// </summary>
        /// <returns></returns>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            if (requestPrintData == null)
            {
                throw new RequestParamException("PrintData_NULL", "请求数据不能为空!");
            }

            // Any() rejects an empty collection, so both a null list and one with zero items throw
            // PrintNo_Null.
            if (requestPrintData.PrintDatas == null || !requestPrintData.PrintDatas.Any())
            {
                throw new RequestParamException("PrintNo_Null", "打印单号不能为空!");
            }

            lock (YiYuTongOverSystem.CompanyInfoLock)
            {
                YiYuTongOverSystem.CompanyInfo = _companyInfo;
                return YiYuTongOverSystem.GetPrintResult(LogisticsAuthInfo, requestPrintData);
            }
        }
        #endregion

        #region 物流轨迹预报
        /// <summary>
        ///  物流轨迹预报
        /// </summary>
        /// <returns></returns>
        public override IResponseSubResult LogisticsForecast(IRequestSubData requestSubLogisticsData)
        {
            if (requestSubLogisticsData == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }

            // The null-conditional turns a null OrderInfo into a null TrackingNo, so that case is
            // reported as TrackingNoa_NullOrEmpty rather than throwing a NullReferenceException.
            if (string.IsNullOrEmpty(requestSubLogisticsData.OrderInfo?.TrackingNo))
            {
                throw new RequestParamException("TrackingNoa_NullOrEmpty", "运单号不能为空!");
            }

            lock (YiYuTongOverSystem.CompanyInfoLock)
            {
                YiYuTongOverSystem.CompanyInfo = _companyInfo;
                return YiYuTongOverSystem.LogisticsForecast(LogisticsAuthInfo, requestSubLogisticsData);
            }
        }
        #endregion

        /// <summary>
        /// 获取物流渠道
        /// </summary>
        /// <returns></returns>
        public override System.Collections.Generic.List<JsonChannel> GetLogisticsChannels()
        {
            // There is no request to check here. Only the stored auth info is passed, with the
            // same assignment and call pairing under the lock.
            lock (YiYuTongOverSystem.CompanyInfoLock)
            {
                YiYuTongOverSystem.CompanyInfo = _companyInfo;
                return YiYuTongOverSystem.GetLogisticsChannels(LogisticsAuthInfo);
            }
        }
    }
}
