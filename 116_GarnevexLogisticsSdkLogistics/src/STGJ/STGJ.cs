/*
 * Validates each STGJ request and hands it to the static STGJSystem, along with the auth info held
 * by the base provider; STGJSystem does the submit, refresh, channel and print work. The
 * constructor must run first, because it looks up the company info and stores it on STGJSystem for
 * those calls. NewWebClient is a WebClient whose every request carries a configurable timeout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Enums;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Properties;
using Garnevex.Logistics.Sdk.Exceptions;

namespace Garnevex.Logistics.Sdk.Logistics.STGJ
{
    public class NewWebClient : System.Net.WebClient
    {
        public NewWebClient(int timeout)
        {
            Timeout = timeout;
        }

        public int Timeout { get; set; }

        /// <summary>
        /// Copies Timeout onto each request the client builds; WebRequest.Timeout is in
        /// milliseconds, so NewWebClient(30000) waits 30 seconds.
        /// </summary>
        protected override System.Net.WebRequest GetWebRequest(Uri address)
        {
            var wr = base.GetWebRequest(address);
            wr.Timeout = this.Timeout;
            return wr;
        }
    }
    internal class STGJ : LogisticsProviderBase
    {
        private readonly ILogisticsCompanyInfo _companyInfo;

        public STGJ(ILogisticsAuthInfo logisticsAuthInfo)
            : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
            // STGJSystem.CompanyInfo is static, so each new STGJ overwrites it and STGJSystem then
            // works with the company info of whichever provider was built last.
            STGJSystem.CompanyInfo = _companyInfo;
        }

        //子单交运
        #region SubMit(提交子单交运数据包)
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // The null-conditional check rejects both a null request and one with no OrderInfo.
            if (requestSubLogisticsData?.OrderInfo == null) throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            return STGJSystem.GetSubmitData(LogisticsAuthInfo, requestSubLogisticsData);
        }
        #endregion    

        //刷新物流单号
        #region RefreshLogisticsNo(刷新物流单号)
        public override IResponseRefreshResult RefreshLogisticsNo (IRequestRefreshData requestRefreshData)
        {
            if (requestRefreshData == null) throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            if (string.IsNullOrWhiteSpace(requestRefreshData.RefreshNo)) throw new RequestParamException("RefreshNo_NULL", "刷新单号不能为空!");
                
            return STGJSystem.GetRefreshData(LogisticsAuthInfo, requestRefreshData);
        }
        #endregion

        //获取渠道
        #region GetLogisticsChannels(获取渠道)
        public override List<JsonChannel> GetLogisticsChannels()
        {
            return STGJSystem.GetLogisticsChannels(LogisticsAuthInfo);
            
        }
        #endregion

        //获取打印
        #region Print(获取打印)
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            if (requestPrintData == null) throw new RequestParamException("PrintData_NULL", "请求数据不能为空!");
            // An empty PrintDatas list is rejected the same way as a null one.
            if (requestPrintData.PrintDatas == null || !requestPrintData.PrintDatas.Any()) throw new RequestParamException("PrintNo_Null", "打印单号不能为空!");
            return STGJSystem.GetPrintResult(LogisticsAuthInfo, requestPrintData);
        }
        #endregion
    }
}
