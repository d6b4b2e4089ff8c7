/*
 * Gets a tracking number from the ERP's number pool instead of a carrier. SubMit calls
 * GetLogisticsNo for the order's ERP id with the order's ERP token as bearer authorization, logs
 * the reply, and reads it as a ResponseResult of string.
 */
using Newtonsoft.Json;
using System.Text;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.SelviNix
{
    /// <summary>
    /// erp分配物流单号
    /// </summary>
    internal class SelviNix : LogisticsProviderBase
    {
        /// <summary>
        /// Only its Code is used, to stamp each result.
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;

        public SelviNix(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            var httpResult = RequestLogisticsInfo.HttpWebClient(
                $"{PlatformUtils.GetErpHost()}/LogisticsNumberPool/GetLogisticsNo?orderid={requestSubLogisticsData.OrderInfo.ErpOrderId}",
                new RequestHeadData() { BearerAuthorization = requestSubLogisticsData.OrderInfo.ErpToken, ContentType = "application/json" });
            var result = Encoding.UTF8.GetString(httpResult);
            // Logged before parsing, so the raw reply is kept even if deserialization throws.
            CompanyInfoHelper.LogAsyncObjData(requestSubLogisticsData, requestSubLogisticsData.OrderInfo.ErpOrderId, result);
            var erpCode = JsonConvert.DeserializeObject<ResponseResult<string>>(result);
            // There are three outcomes. Status true with non-blank Data succeeds with Data as the
            // tracking number. Status true with blank Data fails as trackingNumber_Null. A false
            // Status, or a reply that deserializes to null, fails with the reply's error code and
            // message, defaulting to empty and 未知错误.
            if (erpCode?.Status ?? false)
            {
                if (string.IsNullOrWhiteSpace(erpCode?.Data))
                {
                    var subResult = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorCode = "trackingNumber_Null",
                        ErrorMessages = "分配为空单号",
                    };
                    return subResult;
                }
                return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                {
                    IsSuccess = true,
                    TrackingNo = erpCode.Data
                };
            }
            else
            {
                return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorCode = erpCode?.ErrorCode ?? "",
                    ErrorMessages = erpCode?.ErrorMessage ?? "未知错误"
                };
            }
        }
    }
}
