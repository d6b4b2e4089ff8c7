/*
 * Prints a shipping label through the platform API: the first print entry's first number becomes a
 * shipping-label document request, and the returned document URL becomes the print result.
 */
using System;
using System.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Logistics.TikTok.Request;

namespace Garnevex.Logistics.Sdk.Logistics.TikTok
{
    class TikTok : LogisticsProviderBase
    {
        private readonly ILogisticsCompanyInfo _companyInfo;
        public TikTok(Properties.ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }


        /// <summary>
        /// 打印面单
        /// </summary>
        /// <param name="requestPrintData">打印请求信息</param>
        /// <returns></returns>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            // Rejects a request whose print list is empty or whose config list has no entries,
            // before any network call.
            if (requestPrintData.PrintDatas?.Count < 1 || !requestPrintData.ConfigInfos.Any())
                throw new RequestParamException("PrintData_NULL", "请求数据不能为空!");
            var printData = requestPrintData.PrintDatas.FirstOrDefault();
            // The token and first entry's shop identity select the account; the first print number
            // is sent as the order id, so other entries and numbers are ignored.
            var res = new TikTokApi(requestPrintData.Token, printData.ShopIdentity)
                        .GetShippingDocument(new GetShippingDocumentReq()
                        {
                            DocumentType = ShipDocumentTypeEnum.SHIPPING_LABEL,
                            OrderId = printData.PrintNos.FirstOrDefault(),
                        });
            // The outer check covers the transport result; the inner one needs the platform code
            // to be zero and a URL present.
            if (res != null && res.Status && res.Data != null)
            {
                var data = res.Data;
                if (data.IsSuccess && data.Data.DocUrl != null)
                {
                    return new ResponsePrintResult()
                    {
                        IsSuccess = true,
                        Url = data.Data.DocUrl
                    };
                }
                return new ResponsePrintResult()
                {
                    IsSuccess = false,
                    ErrorCode = data.Code.ToString(),
                    ErrorMessages = data.Message
                };
            }
            // Reached when the call itself failed or returned no data; the transport error text is
            // appended.
            return new ResponsePrintResult()
            {
                IsSuccess = false,
                ErrorMessages = "调用平台SDK出错：" + res?.ErrorMessage
            };
        }
    }
}
