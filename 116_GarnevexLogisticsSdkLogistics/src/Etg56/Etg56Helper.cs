/*
 * Builds the Etg56 parcel-service client from the carrier configuration.
 */
using Garnevex.Logistics.Sdk.Enums;

namespace Garnevex.Logistics.Sdk.Logistics.Etg56
{
    /// <summary>
    /// Etg56 的包裹服务：地址取物流配置的 SubmitUri，未配置时用其默认地址
    /// </summary>
    internal class Etg56Helper : ParcelOprWebService
    {
        public static ParcelOprWebServiceClient Create()
        {
            // The null-conditional steps give null when the company or its Service section is
            // missing, instead of throwing.
            var address = CompanyInfoHelper.GetCompanyInfo(LogisticsCompanyEnum.Etg56)?.Service?.SubmitUri;
            // Whitespace counts as unset, so a blank SubmitUri also gets the built-in address.
            return new ParcelOprWebServiceClient(string.IsNullOrWhiteSpace(address) ? "http://sys.etg56.com:8880/wb_lc/cxf/ParcelOprWebService?wsdl" : address);
        }
    }
}
