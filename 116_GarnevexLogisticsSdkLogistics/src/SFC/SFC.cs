/*
 * Sends orders, forecasts and label requests to one carrier's web service over HTTP with
 * WebClient. SubMit and LogisticsForecast post a SOAP envelope built by SFCHelper to the same
 * endpoint and parse the XML reply. An orderActionStatus of "Y" becomes a successful result
 * carrying trackingNumber and orderCode, and any other status returns the note text as the error.
 * Print posts an empty body to the label URL and accepts the reply only when it is served as a
 * PDF. Transport failures come back as unsuccessful results rather than as exceptions.
 */
using System;
using System.Net;
using System.Text;
using System.Xml;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Properties;
using Newtonsoft.Json;

namespace Garnevex.Logistics.Sdk.Logistics.SFC
{
    class SFC : LogisticsProviderBase
    {
        /// <summary>
        /// 公司信息
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;
        /// <summary>
        /// 授权信息
        /// </summary>
        private ILogisticsAuthInfo _logisticsAuthInfo { get; set; }

        public SFC(ILogisticsAuthInfo logisticsAuthInfo)
            : base(logisticsAuthInfo)
        {
            // Keeps the auth info in its own field so SFCHelper gets the same credentials when it
            // writes the request header.
            _logisticsAuthInfo = logisticsAuthInfo;
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }
        /// <summary>
        /// 订单逻辑送审
        /// </summary>
        /// <param name="requestSubLogisticsData"></param>
        /// <returns></returns>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // The request must be non-null: ChannelCode is read here, outside the try block, so a
            // null request throws instead of returning a failed result.
            ResponseSubResult result = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");//采取POST方式必须加的header,如果改为GET方式的话就去掉这句话即可
                    // UploadData with no method argument sends a POST. The body is the SOAP XML
                    // from getPostData encoded as UTF-8, and the reply bytes are decoded as UTF-8
                    // too.
                    byte[] b = client.UploadData(SFCHelper.SFCUrl, Encoding.UTF8.GetBytes(SFCHelper.getPostData(requestSubLogisticsData, _logisticsAuthInfo)));
                    var dd = Encoding.UTF8.GetString(b);

                    XmlDocument xn = new XmlDocument();
                    // LoadXml throws XmlException when the reply is not XML. Only WebException is
                    // caught below, so that exception reaches the caller.
                    xn.LoadXml(dd);

                    // Success rests only on orderActionStatus being exactly "Y". The carrier's
                    // orderCode is returned as PrintNo, beside the tracking number.
                    if (CompanyInfoConfig.GetElementInnerText(xn, "orderActionStatus") == "Y")
                    {
                        var logisticsNo = CompanyInfoConfig.GetElementInnerText(xn, "trackingNumber");
                        var printNo = CompanyInfoConfig.GetElementInnerText(xn, "orderCode");

                        var data = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                        {
                            TrackingNo = logisticsNo,
                            PrintNo = printNo
                        };
                        data.IsSuccess = true;
                        return data;
                    }

                    // For any status other than "Y", the text of the note element becomes the
                    // error message.
                    return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode) { ErrorMessages = CompanyInfoConfig.GetElementInnerText(xn, "note"), IsSuccess = false };

                }
            }
            catch (WebException ex)
            {
                // WebClient raises WebException for timeouts and HTTP error codes, and these come
                // back as an unsuccessful result carrying the exception message.
                return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode) { ErrorMessages = ex.Message, IsSuccess = false };
            }
        }

        /// <summary>
        /// 打印面单
        /// </summary>
        /// <param name="requestPrintData"></param>
        /// <returns></returns>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            IResponsePrintResult result = new ResponsePrintResult();
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Headers.Add("Content-Type", "text/xml;charset=utf-8; Charset=UTF-8");//采取POST方式必须加的header,如果改为GET方式的话就去掉这句话即可
                    // The label URL's three placeholders are filled in order. The first gets the
                    // PrintNos of the first PrintDatas entry joined with commas, so ["A1","B2"]
                    // becomes "A1,B2". The second gets the ConfigInfos value "PrintUsl" and the
                    // third the value "PrintType". Only the first PrintDatas entry is used.
                    byte[] b = client.UploadData(string.Format(SFCHelper.PrintLableUrl, string.Join(",", requestPrintData.PrintDatas[0].PrintNos), CompanyInfoConfig.TryGetValue(requestPrintData.ConfigInfos, "PrintUsl"), CompanyInfoConfig.TryGetValue(requestPrintData.ConfigInfos, "PrintType")), "POST", Encoding.UTF8.GetBytes(""));
                    // Only the first Content-Type value is checked. A PDF reply is returned as the
                    // label bytes, and any other reply is decoded as error text from the service.
                    if (client.ResponseHeaders.GetValues("Content-Type")[0].Contains("application/pdf"))
                    {
                        result.ByteBuffer = b;
                        result.IsSuccess = true;
                    }
                    else
                    {
                        result.IsSuccess = false;
                        result.ErrorMessages = Encoding.UTF8.GetString(b);
                    }
                }
            }
            catch
            {
                // Every exception ends here with the same fixed message, including a missing
                // Content-Type header or an empty PrintDatas list, so the underlying cause is not
                // returned.
                result.IsSuccess = false;
                result.ErrorMessages = "无法访问远程服务器,请稍后再试，或联系三态速递客服！";

            }
            return result;
        }
        /// <summary>
        /// Posts and reads the reply the same way as SubMit, but the body comes from
        /// GetForecastData and carries an existing tracking number. Both checks below throw before
        /// any network call.
        /// </summary>
        public override IResponseSubResult LogisticsForecast(IRequestSubData requestSubLogisticsData)
        {
            if (requestSubLogisticsData == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }

            // Because of the null-conditional, a null OrderInfo is reported as a missing tracking
            // number.
            if (string.IsNullOrEmpty(requestSubLogisticsData.OrderInfo?.TrackingNo))
            {
                throw new RequestParamException("TrackingNoa_NullOrEmpty", "运单号不能为空!");
            }

            ResponseSubResult result = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");//采取POST方式必须加的header,如果改为GET方式的话就去掉这句话即可
                    byte[] b = client.UploadData(SFCHelper.SFCUrl, Encoding.UTF8.GetBytes(SFCHelper.GetForecastData(requestSubLogisticsData, _logisticsAuthInfo)));
                    var dd = Encoding.UTF8.GetString(b);

                    XmlDocument xn = new XmlDocument();
                    xn.LoadXml(dd);

                    if (CompanyInfoConfig.GetElementInnerText(xn, "orderActionStatus") == "Y")
                    {
                        var logisticsNo = CompanyInfoConfig.GetElementInnerText(xn, "trackingNumber");
                        var printNo = CompanyInfoConfig.GetElementInnerText(xn, "orderCode");

                        var data = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                        {
                            TrackingNo = logisticsNo,
                            PrintNo = printNo
                        };
                        data.IsSuccess = true;
                        return data;
                    }

                    return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode) { ErrorMessages = CompanyInfoConfig.GetElementInnerText(xn, "note"), IsSuccess = false };

                }
            }
            catch (WebException ex)
            {
                return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode) { ErrorMessages = ex.Message, IsSuccess = false };
            }
        }
    }
}
