/*
 * Presents one carrier through the provider base. It checks request arguments and hands every
 * operation to a WinitMinPacketSystem built in the constructor from the auth info and the
 * looked-up company info.
 */
using System.Collections.Generic;
using System.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.WinitMinPacket
{
    class WinitMinPacket : LogisticsProviderBase
    {
        private readonly ILogisticsCompanyInfo _companyInfo;
        private readonly WinitMinPacketSystem _WinitMinPacketSystem;

        public WinitMinPacket(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
            _WinitMinPacketSystem = new WinitMinPacketSystem(logisticsAuthInfo, _companyInfo);
        }

        public override IResponseAuthResult Auth()
        {
            return _WinitMinPacketSystem.Auth();
        }

        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // A null request and a request without OrderInfo both throw RequestParamException with
            // code SubData_NULL instead of returning a failed result.
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }

            return _WinitMinPacketSystem.GetSubmitData(requestSubLogisticsData);
        }

        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            if (requestPrintData == null)
            {
                throw new RequestParamException("PrintData_NULL", "请求数据不能为空!");
            }

            // Print needs at least one entry: a null or empty PrintDatas throws with code
            // PrintNo_Null.
            if (requestPrintData.PrintDatas == null || !requestPrintData.PrintDatas.Any())
            {
                throw new RequestParamException("PrintNo_Null", "打印单号不能为空!");
            }

            return _WinitMinPacketSystem.GetPrintResult(requestPrintData);
        }

        public override List<Model.JsonChannel> GetLogisticsChannels()
        {
            return _WinitMinPacketSystem.GetLogisticsChannels(_companyInfo);
        }
    }
}
