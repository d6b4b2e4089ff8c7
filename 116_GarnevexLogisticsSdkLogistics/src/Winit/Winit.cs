/*
 * Provider entry point for this warehouse service: it checks request arguments and hands each
 * operation to a WinitSystem built from the same auth and company info.
 */
using System.Collections.Generic;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;

namespace Garnevex.Logistics.Sdk.Logistics.Winit
{
    class Winit : LogisticsProviderBase
    {
        private readonly ILogisticsCompanyInfo _companyInfo;
        private readonly WinitSystem _winitSystem;
        public Winit(Properties.ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
            // WinitSystem shares this company info, so its calls use the same service address.
            _winitSystem = new WinitSystem(logisticsAuthInfo, _companyInfo);
        }
        /// <summary>
        /// 授权信息验证
        /// </summary>
        /// <returns></returns>
        public override IResponseAuthResult Auth()
        {
            // Returns WinitSystem's result unchanged: null after a successful warehouse query, or
            // an exception when credentials fail.
            return _winitSystem.Auth();
        }
        /// <summary>
        /// 创建物流订单
        /// </summary>
        /// <param name="requestSubLogisticsData"></param>
        /// <returns></returns>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // A null request or null order info both throw here, since the null-conditional yields
            // null.
            if (requestSubLogisticsData?.OrderInfo == null)
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            return _winitSystem.GetSubmitData(requestSubLogisticsData);
        }
        /// <summary>
        /// 获取物流号
        /// </summary>
        /// <param name="requestRefreshData"></param>
        /// <returns></returns>
        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
        {
            if (requestRefreshData == null)
                throw new RequestParamException("RefreshData_NULL", "请求数据不能为空!");
            // Only the request is null-checked; its refresh number is sent as given.
            return _winitSystem.RefreshLogisticsNo(requestRefreshData);
        }

        /// <summary>
        /// 获取渠道列表
        /// </summary>
        /// <returns></returns>
        public override List<Model.JsonChannel> GetLogisticsChannels()
        {
            // Passes the stored company info along; the list is built from live warehouse and
            // delivery-way queries.
            return _winitSystem.GetLogisticsChannels(_companyInfo);
        }
    }
}
