/*
 * Connects the RENLALOR carrier to LogisticsProviderBase. The constructor looks up the company
 * info from the auth data and publishes it to RENLALORSystem. Submit and refresh check their
 * arguments and throw RequestParamException before delegating with the stored auth info, while
 * channel listing passes straight through.
 */
using System.Collections.Generic;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Logistics.RENLALOR;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.RENLALOR
{
    /// <summary>
    /// Thin provider: validates input and delegates to RENLALORSystem.
    /// </summary>
    internal class RENLALOR : LogisticsProviderBase
    {
        /// <summary>
        /// Company info resolved from the auth data's LogisticsCompany, kept for this instance.
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;

        public RENLALOR(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            this._companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
            // Sets the static company info on RENLALORSystem; the latest constructed instance wins for
            // every caller.
            RENLALORSystem.CompanyInfo = this._companyInfo;
        }

        #region 必须重写的方法 3个
        /// <summary>
        /// 提交数据
        /// </summary>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // Null input or a missing OrderInfo throws instead of returning a failed result, so
            // callers must handle RequestParamException.
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }
            return RENLALORSystem.GetSubmitData(LogisticsAuthInfo, requestSubLogisticsData);
        }

        /// <summary>
        /// 刷新物流号
        /// </summary>
        /// <param name="requestRefreshData">请求刷新对象</param>
        /// <returns></returns>
        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
        {
            if (requestRefreshData == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }
            // A null, empty or whitespace RefreshNo is rejected before any request is sent.
            if (string.IsNullOrWhiteSpace(requestRefreshData.RefreshNo))
            {
                throw new RequestParamException("RefreshNo_NULL", "刷新单号不能为空!");
            }
            return RENLALORSystem.GetRefreshData(LogisticsAuthInfo, requestRefreshData);
        }
        #endregion

        #region 非必须重写的方法

        /// <summary>
        /// 获取物流渠道
        /// </summary>
        public override List<JsonChannel> GetLogisticsChannels()
        {
            // No argument check is made here; any exception from the channel lookup reaches the
            // caller.
            return RENLALORSystem.GetLogisticsChannels(LogisticsAuthInfo);
        }

        #endregion
    }
}
