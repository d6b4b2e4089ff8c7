/*
 * Adapts the NORDANIX carrier to the LogisticsProviderBase contract. The constructor resolves
 * company info from the auth's LogisticsCompany and builds one NORDANIXSystem, and each override
 * forwards to that instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Exceptions;

namespace Garnevex.Logistics.Sdk.Logistics.NORDANIX
{
    /// <summary>
    /// A carrier provider that checks its arguments and then delegates each operation to
    /// NORDANIXSystem.
    /// </summary>
    class NORDANIX : LogisticsProviderBase
    {
        private readonly ILogisticsCompanyInfo _companyInfo;
        private readonly NORDANIXSystem _NORDANIXSystem;
        /// <summary>
        /// The auth info given to the base class also goes to NORDANIXSystem along with the
        /// looked-up company info, so both use one set of credentials.
        /// </summary>
        public NORDANIX(Properties.ILogisticsAuthInfo logisticsAuthInfo)
            : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
            _NORDANIXSystem = new NORDANIXSystem(logisticsAuthInfo, _companyInfo);
        }

        /// <summary>
        /// Auth and GetLogisticsChannels take no request data, so they forward without checks.
        /// </summary>
        public override IResponseAuthResult Auth()
        {
            return _NORDANIXSystem.Auth();
        }

        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // Only a missing request or a missing OrderInfo is rejected here. Any other field
            // checks are left to NORDANIXSystem.
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }
            return _NORDANIXSystem.GetSubmitData(requestSubLogisticsData);
        }



        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {

            if (requestPrintData == null)
            {
                throw new RequestParamException("PrintData_NULL", "请求数据不能为空!");
            }
            // An empty PrintDatas collection is rejected just like a null one, under its own error
            // code.
            if (requestPrintData.PrintDatas == null || !requestPrintData.PrintDatas.Any())
            {
                throw new RequestParamException("PrintNo_Null", "打印单号不能为空!");
            }
            return _NORDANIXSystem.GetPrintResult(requestPrintData);
        }

        public override List<Model.JsonChannel> GetLogisticsChannels()
        {
            return _NORDANIXSystem.GetLogisticsChannels();
        }
    }
}
