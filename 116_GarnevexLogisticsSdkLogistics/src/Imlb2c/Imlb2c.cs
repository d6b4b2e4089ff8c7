/*
 * Adapts the Imlb2c provider to the common LogisticsProviderBase contract by forwarding submit,
 * refresh and channel-list calls to the static Imlb2cSystem. Imlb2cSystem reads company info from
 * one static property, so each forwarding method writes this instance's _companyInfo into it and
 * makes the call inside the same static lock, and instances for different companies cannot
 * interleave.
 */
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Logistics.Imlb2c;

namespace Garnevex.Logistics.Sdk.Logistics.Imlb2c
{
    class Imlb2c : LogisticsProviderBase
    {
        private readonly ILogisticsCompanyInfo _companyInfo;
        /// <summary>
        /// Static, so one lock serializes Imlb2cSystem use across all instances; holding it only
        /// while assigning would let another instance overwrite CompanyInfo before the call runs.
        /// </summary>
        static readonly object CompanyInfoLock = new object();

        public Imlb2c(Properties.ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
            // This is stored in a static member shared by all instances, so each call sets it
            // again under a shared lock before running.
            lock (CompanyInfoLock)
            {
                Imlb2cSystem.CompanyInfo = _companyInfo;
            }
        }

        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // A null request, or one without OrderInfo, is rejected before the lock is taken.
            if (requestSubLogisticsData?.OrderInfo == null)
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            lock (CompanyInfoLock)
            {
                Imlb2cSystem.CompanyInfo = _companyInfo;
                return Imlb2cSystem.GetSubmitData(LogisticsAuthInfo, requestSubLogisticsData);
            }
        }

        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
        {
            if (requestRefreshData == null)
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            // A refresh number of only whitespace counts as missing.
            if (string.IsNullOrWhiteSpace(requestRefreshData.RefreshNo))
                throw new RequestParamException("RefreshNo_NULL", "刷新单号不能为空!");
            lock (CompanyInfoLock)
            {
                Imlb2cSystem.CompanyInfo = _companyInfo;
                return Imlb2cSystem.GetRefreshData(LogisticsAuthInfo, requestRefreshData);
            }
        }


        public override System.Collections.Generic.List<Model.JsonChannel> GetLogisticsChannels()
        {
            lock (CompanyInfoLock)
            {
                Imlb2cSystem.CompanyInfo = _companyInfo;
                return Imlb2cSystem.GetLogisticsChannels(LogisticsAuthInfo);
            }
        }

    }

}
