/*
 * Places orders, fetches label URLs and lists channel products through a remote express service.
 * Each operation reads AccountToken, username and appKey from the auth info, URL-encodes a payload
 * built by EcExpressHelper and signs it with Getmd5 over that encoded text plus token and appKey.
 * It then posts data, token, loginName and ciphertext as a form to ServerUrl plus a service name
 * and parses the XML reply, treating a code element equal to 9092400 as success. SubMit and Print
 * report failures through their result objects, while GetLogisticsChannels throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Web;
using System.Xml;
using System.Text.RegularExpressions;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.EcExpress
{
    /// <summary>
    /// 东擎速递物流API
    /// </summary>
    internal class EcExpress : LogisticsProviderBase
    {
        /// <summary>
        /// Resolved once in the constructor from the auth info's LogisticsCompany; its Code is
        /// stamped on every result SubMit builds.
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;

        public EcExpress(ILogisticsAuthInfo logisticsAuthInfo)
            : base(logisticsAuthInfo)
        {
            // Kept so that each call can read the credentials from AuthInfo again at request time.
            this._logisticsAuthInfo = logisticsAuthInfo;
            this._companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        private ILogisticsAuthInfo _logisticsAuthInfo { get; set; }

        /// <summary>
        /// 东擎速递物流API发送订单
        /// </summary>
        /// <param name="requestSubLogisticsData">下单数据源</param>
        /// <returns>下单返回值</returns>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // Used only by the early returns below; the later branches and the catch replace it
            // with a fresh object.
            var responseResult = new ResponseSubResult(_companyInfo.Code,requestSubLogisticsData.ChannelCode);

            // The three credential values are used twice, once as form fields and once inside the
            // signature input.
            string AccountToken = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AccountToken");
            string account = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "username");
            string appKey = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "appKey");
            try
            {
                    using (var webClient = new WebClient())
                    {
                        // The order XML is URL-encoded before signing, so the signature covers
                        // exactly the text sent in the data field.
                        string dataforbase64 = HttpUtility.UrlEncode(EcExpressHelper.GetXmlDataStr(requestSubLogisticsData));
                        // The signature input is the encoded data, then the token, then appKey,
                        // joined with no separators; with data "a%3Cb", token "T" and appKey "K",
                        // the hashed text is "a%3CbTK". Print and GetLogisticsChannels build
                        // theirs in the same order.
                        string data = EcExpressHelper.Getmd5(dataforbase64 + AccountToken + appKey);
                        webClient.Headers["Content-Type"] = "application/x-www-form-urlencoded; charset=UTF-8";
                        var sendData = string.Format("data={0}&token={1}&loginName={2}&ciphertext={3}",
                                                     dataforbase64,
                                                     AccountToken,
                                                     account,
                                                     data);
                        // WebClient.UploadData throws on a failed HTTP request, and that exception
                        // ends in the catch below.
                        var returnValue = Encoding.UTF8.GetString(webClient.UploadData(EcExpressHelper.ServerUrl + "createOrderService",
                                                                    Encoding.UTF8.GetBytes(sendData)));
                        // Logging runs before any check or parsing, so the raw reply is recorded
                        // even when it is blank or not XML.
                        CompanyInfoHelper.LogAsyncObjData(requestSubLogisticsData, sendData, returnValue);
                        if (string.IsNullOrWhiteSpace(returnValue))
                        {
                            responseResult.ErrorMessages = "请求失败,接口返回值为空!";
                            responseResult.IsSuccess = false;
                            return responseResult;
                        }
                        // LoadXml throws on a reply that is not well-formed XML; the catch turns
                        // that into a failed result carrying the parser's message.
                        var dom = new XmlDocument();
                        dom.LoadXml(returnValue);
                        var status = CompanyInfoConfig.GetElementInnerText(dom, "code");
                        // Any code other than the exact string 9092400, including a missing
                        // element, counts as failure. The errors element supplies the message,
                        // with a generic one used when it is blank.
                        if (status != "9092400")
                        {
                            var errorMessage = CompanyInfoConfig.GetElementInnerText(dom, "errors");
                            responseResult.ErrorMessages = string.IsNullOrWhiteSpace(errorMessage) ? "东擎速递物流API异常！" : errorMessage;
                            responseResult.IsSuccess = false;
                            return responseResult;
                        }
                        double totalvalue = 0;
                        foreach (var d in requestSubLogisticsData.OrderInfo.OrderDetails)
                        {
                            totalvalue += (double)d.DeclareValue * d.Quantity;
                        }
                        // Success needs both the matching code and a non-blank trackingNumber; the
                        // same value is used as PrintNo.
                        var TrackingNo = CompanyInfoConfig.GetElementInnerText(dom, "trackingNumber");
                        if (!string.IsNullOrWhiteSpace(TrackingNo))
                        {
                            responseResult = new ResponseSubResult(_companyInfo.Code,requestSubLogisticsData.ChannelCode)
                            {
                                TrackingNo = TrackingNo,
                                IsSuccess = true,
                                PrintNo = TrackingNo

                            };
                        }
                        else
                        {
                            responseResult = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                            {
                                ErrorMessages = "接口未知异常！",
                                IsSuccess = false

                            };
                        }
                    }
            }
            catch (Exception ex)
            {
                // Any exception from building, sending, decoding or parsing becomes a failed
                // result with the exception's message, so SubMit reports failures without throwing
                // them.
                responseResult = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                {
                    ErrorMessages = ex.Message,
                    IsSuccess = false
                };
            }
            return responseResult;
        }

        /// <summary>
        /// 根据物流单号获取邮件的打印标签URL
        /// </summary>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            IResponsePrintResult responsePrintResult = new ResponsePrintResult();
            try
            {
                // The credentials come from the provider's auth info, while the paper and print
                // types come from the request's own ConfigInfos.
                string AccountToken = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AccountToken");
                string account = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "username");
                string appKey = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "appKey");
                string PrintPaperType = CompanyInfoConfig.TryGetValue(requestPrintData.ConfigInfos,"PrintPaperType");
                string PrintType = CompanyInfoConfig.TryGetValue(requestPrintData.ConfigInfos, "PrintType");
                // Only the PrintNos of the first PrintDatas entry are sent. A blank payload is
                // reported with the message that orders of different channels cannot be printed
                // together.
                var printno = EcExpressHelper.CreateJsonStr(PrintPaperType, PrintType, requestPrintData.PrintDatas[0].PrintNos.ToArray(), requestPrintData.ChannelCode);
                if (string.IsNullOrWhiteSpace(printno))
                {
                    responsePrintResult.ErrorMessages = "不同渠道的订单不能一起打印";
                    responsePrintResult.IsSuccess = false;
                    return responsePrintResult;
                }
                using (var webClient = new WebClient())
                {
                    var dom = new XmlDocument();
                    // Signed the same way as in SubMit: URL-encoded payload, then token and
                    // appKey, hashed by Getmd5.
                    string dataforbase64 = HttpUtility.UrlEncode(printno);
                    string data = EcExpressHelper.Getmd5(dataforbase64 + AccountToken + appKey);
                    var sendData = string.Format("data={0}&token={1}&loginName={2}&ciphertext={3}",
                                                  dataforbase64,
                                                  AccountToken,
                                                  account,
                                                  data);
                    webClient.Headers["Content-Type"] = "application/x-www-form-urlencoded; charset=UTF-8";
                    var returnValue = Encoding.UTF8.GetString(webClient.UploadData(EcExpressHelper.ServerUrl + "printService", Encoding.UTF8.GetBytes(sendData)));
                    var url = string.Empty;
                    // The URL is first taken straight from the raw reply text without XML parsing.
                    // Because '.' does not cross line breaks, the tags must share a line; the lazy
                    // group stops at the first closing tag, so
                    // "<labeladdress>u1</labeladdress><labeladdress>u2</labeladdress>" yields
                    // "u1".
                    var regex=new Regex(@".*?<labeladdress>(.*?)</labeladdress>");
                    var m = regex.Match(returnValue);
                    if (m.Success)
                    {
                        url= m.Groups[1].Value;
                    }
                    if (!string.IsNullOrWhiteSpace(url))
                    {
                        responsePrintResult.Url = url;
                        responsePrintResult.IsSuccess = true;
                        return responsePrintResult;
                    }
                    // Reached only when the regex found no URL, so the request and reply are
                    // logged only on this path.
                    CompanyInfoHelper.LogAsyncObjData(requestPrintData, sendData, returnValue);
                    dom.LoadXml(returnValue);
                    var status = CompanyInfoConfig.GetElementInnerText(dom, "code");
                    // This is a second parse as XML. On the success code, labeladdress is read
                    // through the DOM; otherwise the msg element becomes the error message.
                    if (status == "9092400")
                    {
                        responsePrintResult.Url = CompanyInfoConfig.GetElementInnerText(dom, "labeladdress");
                        responsePrintResult.IsSuccess = true;
                    }
                    else
                    {
                        responsePrintResult.ErrorMessages = CompanyInfoConfig.GetElementInnerText(dom, "msg");
                        responsePrintResult.IsSuccess = false;
                    }
                }

            }
            catch (Exception)
            {
            }
            return responsePrintResult;
        }

        /// <summary>
        /// 获取物流商渠道产品列表
        /// </summary>
        /// <returns>物流商渠道</returns>
        /// <exception cref="Exception"></exception>
        public override List<JsonChannel> GetLogisticsChannels()
        {
            // There is no try block here, so request, decoding and parsing errors reach the caller
            // as exceptions.
            string AccountToken = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AccountToken");
            string account = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "username");
            string appKey = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "appKey");
            // The channel query payload takes no arguments and is signed like the other two
            // operations.
            var dataStr = HttpUtility.UrlEncode(EcExpressHelper.GetChannelXmlDataStr());
            string data = EcExpressHelper.Getmd5(dataStr + AccountToken + appKey);
            using (var webClient = new WebClient())
            {
                webClient.Headers["Content-Type"] = "application/x-www-form-urlencoded; charset=UTF-8";
                var sendData = string.Format("data={0}&token={1}&loginName={2}&ciphertext={3}",
                    dataStr,
                    AccountToken,
                    account,
                    data);
                var returnValue = Encoding.UTF8.GetString(webClient.UploadData(EcExpressHelper.ServerUrl + "productKindService",
                    Encoding.UTF8.GetBytes(sendData)));
                // A blank reply throws here instead of reaching LoadXml.
                if (string.IsNullOrWhiteSpace(returnValue))
                {
                    throw new Exception("web请求返回的数据为空");
                }
                var dom = new XmlDocument();
                dom.LoadXml(returnValue);
                var status = CompanyInfoConfig.GetElementInnerText(dom, "code");
                if (status == "9092400")
                {
                    var result = new List<JsonChannel>();
                    // Each productKindInfo element becomes one channel, read by child position
                    // rather than by name. The first child is the Code and the second is the
                    // Title, so <productKindInfo><a>X1</a><b>Name</b></productKindInfo> gives Code
                    // "X1" and Title "Name".
                    var informations = dom.GetElementsByTagName("productKindInfo");
                    foreach (XmlNode node in informations)
                    {
                        var model = new JsonChannel
                        {
                            Code = node.ChildNodes[0].InnerText,
                            Title = node.ChildNodes[1].InnerText
                        };
                        result.Add(model);
                    }
                    return result;
                }
                // On a non-success code the exception text joins the raw code, the text
                // GetErrorStr maps it to, and the reply's errors element.
                throw new Exception(String.Format("code={0},message={1},errors={2}", status,
                    EcExpressHelper.GetErrorStr(status),
                    CompanyInfoConfig.GetElementInnerText(dom, "errors")));
            }
        }
    }
}
