/*
 * Adapts the provider base to the EbayCL logistics provider. Each public operation checks its
 * request, throws RequestParamException when required data is missing, and then passes the request
 * with LogisticsAuthInfo to a static EbayCLSystem method that produces the result. The constructor
 * resolves the company info and also copies it into a static field of EbayCLSystem that every
 * instance shares.
 */
using System.Collections.Generic;
using System.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.EbayCL
{
    /// <summary>
    /// EbayCL
    /// </summary>
    internal class EbayCL : LogisticsProviderBase
    {
        /// <summary>
        /// Company details resolved once in the constructor from the auth info's logistics company.
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;
        public EbayCL(ILogisticsAuthInfo logisticsAuthInfo)
            : base(logisticsAuthInfo)
        {
            this._companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
            // EbayCLSystem.CompanyInfo is static, so each new EbayCL overwrites the value seen by
            // every other instance; it is set here before any operation can run.
            EbayCLSystem.CompanyInfo = this._companyInfo;
        }

        /// <summary>
        /// 授权测试
        /// </summary>
        /// <returns></returns>
        public override IResponseAuthResult Auth()
        {
            // Rejects a missing auth object, or one with no entries, before any request leaves the
            // SDK; the exception carries an error code and a user-facing message.
            if (this.LogisticsAuthInfo == null || !this.LogisticsAuthInfo.AuthInfo.Any())
            {
                throw new RequestParamException("AuthData_NULL", "授权账号不能为空,请填写授权账号重新授权!");
            }

            return EbayCLSystem.GetAuthResult(this.LogisticsAuthInfo);
        }

        /// <summary>
        /// 提交货运单
        /// </summary>
        /// <param name="requestSubLogisticsData"></param>
        /// <returns></returns>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // The null-conditional check rejects a null request and a request without OrderInfo in
            // a single test.
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }

            return EbayCLSystem.GetSubmitData(this.LogisticsAuthInfo, requestSubLogisticsData);
        }

        /// <summary>
        /// 获取打印面单相关连接地址
        /// </summary>
        /// <param name="requestPrintData"></param>
        /// <returns></returns>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            if (requestPrintData == null)
            {
                throw new RequestParamException("PrintData_NULL", "请求数据不能为空!");
            }

            // Checked after the null test so PrintDatas is never read from a null request; an
            // empty list is rejected the same way as a null one.
            if (requestPrintData.PrintDatas == null || !requestPrintData.PrintDatas.Any())
            {
                throw new RequestParamException("PrintNo_Null", "打印单号不能为空!");
            }

            return EbayCLSystem.GetPrintResult(this.LogisticsAuthInfo, requestPrintData);
        }


        /// <summary>
        /// 获取运单号
        /// </summary>
        /// <param name="requestRefreshData"></param>
        /// <returns></returns>
        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
        {
            if (requestRefreshData == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }

            // Rejects a refresh number that is whitespace-only as well as one that is null or
            // empty.
            if (string.IsNullOrWhiteSpace(requestRefreshData.RefreshNo))
            {
                throw new RequestParamException("RefreshNo_NULL", "刷新单号不能为空!");
            }

            return EbayCLSystem.GetRefreshData(this.LogisticsAuthInfo, requestRefreshData);
        }


        /// <summary>
        /// 获取物流商支持的物流渠道
        /// </summary>
        /// <returns>物流渠道列表信息</returns>
        public override List<JsonChannel> GetLogisticsChannels()
        {
            // Performs no validation and passes the instance's LogisticsAuthInfo straight through.
            return EbayCLSystem.GetLogisticsChannels(this.LogisticsAuthInfo);
        }
    }
}
