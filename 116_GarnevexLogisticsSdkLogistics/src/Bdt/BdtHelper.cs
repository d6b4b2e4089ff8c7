using Garnevex.Logistics.Sdk.Enums;

namespace Garnevex.Logistics.Sdk.Logistics.Bdt
{
    /// <summary>
    /// Bdt 的包裹服务：与 Etg56 同一套 ParcelOprWebService，地址取物流配置的 SubmitUri
    /// </summary>
    internal class BdtHelper : ParcelOprWebService
    {
        public static ParcelOprWebServiceClient Create() =>
            new ParcelOprWebServiceClient(CompanyInfoHelper.GetCompanyInfo(LogisticsCompanyEnum.Bdt)?.Service?.SubmitUri);
    }
}
