/*
 * Connects one logistics provider to the shared provider base by exchanging XML with it over HTTP.
 * It submits an order to get a tracking number, requests a label link, and downloads the
 * provider's channel list. The constructor resolves company info once from the auth info, and each
 * call takes its endpoint from that info's Service URIs. Submit and Print build their request XML
 * through ShwiseHelper, POST it as UTF-8, log the request and the reply, then branch on the
 * reply's status element. Error texts pass through ShwiseHelper.GetErrorMsg before they are
 * returned.
 */
using System;
using System.Collections.Generic;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;
using System.Net;
using System.Xml;
using System.Text;
using Newtonsoft.Json;

namespace Garnevex.Logistics.Sdk.Logistics.Shwise
{
    internal class Shwise : LogisticsProviderBase
    {
        /// <summary>
        /// Resolved from the company named in the auth info. It supplies the code stamped on every
        /// submit result and the submit, print and channel-query URIs.
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;

        /// <summary>
        /// Kept so the ShwiseHelper XML builders receive the auth info on each call.
        /// </summary>
        private ILogisticsAuthInfo _logisticsAuthInfo { get; set; }

        public Shwise(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _logisticsAuthInfo = logisticsAuthInfo;
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        /// <summary>
        /// 提交基础资料到物流商
        /// </summary>
        /// <returns></returns>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            IResponseSubResult response = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);
            string xmlContext = ShwiseHelper.GetXmlDatas(requestSubLogisticsData, _companyInfo, _logisticsAuthInfo);

            string resultXml; //返回值XML
            using (WebClient client = new WebClient())
            {
                resultXml = null;
                // UploadData throws a WebException on a transport failure or an HTTP error status,
                // so such failures leave this method as exceptions rather than as failure results.
                resultXml = Encoding.UTF8.GetString(client.UploadData(_companyInfo.Service.SubmitUri, "POST", Encoding.UTF8.GetBytes(xmlContext)));
                // The request and the raw reply are logged before parsing, so a reply that later
                // makes LoadXml throw is still recorded.
                CompanyInfoHelper.LogAsyncObjData(requestSubLogisticsData, xmlContext, resultXml);

                if (resultXml != null)
                {
                    XmlDocument xndoc = new XmlDocument();
                    // Clearing the resolver stops LoadXml from fetching any external DTD or entity
                    // that the reply refers to.
                    xndoc.XmlResolver = null;
                    xndoc.LoadXml(resultXml);

                    // Status "0" accepts the envelope, but the first barcode element can still
                    // carry an error_message attribute. A missing status makes string.Compare
                    // return a non-zero value, so that reply matches neither "0" nor "1" and falls
                    // to the final else branch.
                    var status = CompanyInfoConfig.GetElementInnerText(xndoc, "status");
                    if (string.Compare(status, "0") == 0)
                    {
                        var barcodeMessage = CompanyInfoConfig.GetAttributeValue(xndoc.GetElementsByTagName("barcode")[0], "error_message");
                        // A blank error_message on the first barcode element is the success
                        // signal, and the barcode's inner text then becomes the identifier.
                        if (string.IsNullOrWhiteSpace(barcodeMessage)) //成功
                        {
                            var trackNo = CompanyInfoConfig.GetElementInnerText(xndoc, "barcode");

                            // Only the barcode is read, so the same text fills the tracking,
                            // refresh and print numbers.
                            response.TrackingNo = trackNo;
                            response.RefreshNo = trackNo;
                            response.PrintNo = trackNo;
                            response.IsSuccess = true;

                            return response;
                        }
                        else
                        {
                            return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                            {
                                ErrorMessages = ShwiseHelper.GetErrorMsg(barcodeMessage),
                                IsSuccess = false
                            };
                        }
                    }
                    else if (string.Compare(status, "1") == 0)
                    {
                        // With status "1" the error text sits in a standalone error_message
                        // element, not on the barcode.
                        var message = CompanyInfoConfig.GetElementInnerText(xndoc, "error_message");
                        return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                        {
                            ErrorMessages = ShwiseHelper.GetErrorMsg(message),
                            IsSuccess = false
                        };
                    }
                    else
                    {
                        // Any other status, including a missing one, takes its error from the
                        // barcode attribute, as in the status "0" failure case.
                        var barcodeMessage = CompanyInfoConfig.GetAttributeValue(xndoc.GetElementsByTagName("barcode")[0], "error_message");
                        return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                        {
                            ErrorMessages = ShwiseHelper.GetErrorMsg(barcodeMessage),
                            IsSuccess = false
                        };
                    }
                }
                else
                {
                    return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                    {
                        ErrorMessages = "调用物流商api返回空值",
                        IsSuccess = false
                    };
                }
            }
        }


        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            IResponsePrintResult resultPrintResult = new ResponsePrintResult();

            string xmlContext = ShwiseHelper.GetPrintXmlDatas(requestPrintData, _logisticsAuthInfo, _companyInfo);

            string resultXml = null;
            using (WebClient client = new WebClient())
            {
                resultXml = Encoding.UTF8.GetString(client.UploadData(_companyInfo.Service.PrintUri, "POST", Encoding.UTF8.GetBytes(xmlContext)));
                CompanyInfoHelper.LogAsyncObjData(requestPrintData, xmlContext, resultXml);
            }
            // A null, empty or whitespace-only reply is caught here before LoadXml, so it yields
            // the empty-value failure rather than an XML exception.
            if (!string.IsNullOrWhiteSpace(resultXml))
            {
                //转为XML格式
                XmlDocument xndoc = new XmlDocument();
                xndoc.XmlResolver = null;
                xndoc.LoadXml(resultXml);

                var status = CompanyInfoConfig.GetElementInnerText(xndoc, "status");
                // On status "0" the text of the PDF_URL element is returned as the label link. Any
                // other status, including a missing one, becomes a failure carrying error_message.
                if (string.Compare(status, "0") == 0)
                {
                    //承运商返回物流订单url
                    var routetoUrl = CompanyInfoConfig.GetElementInnerText(xndoc, "PDF_URL");

                    resultPrintResult.IsSuccess = true;
                    resultPrintResult.Url = routetoUrl; //获取url
                    return resultPrintResult;
                }
                else
                {
                    var message = CompanyInfoConfig.GetElementInnerText(xndoc, "error_message");
                    return new ResponsePrintResult
                    {
                        IsSuccess = false,
                        ErrorMessages = ShwiseHelper.GetErrorMsg(message)
                    };
                }
            }
            else
            {
                return new ResponsePrintResult
                {
                    IsSuccess = false,
                    ErrorMessages = "调用物流商api返回空值"
                };
            }
        }

        public override List<JsonChannel> GetLogisticsChannels()
        {
            // Channel lookup is a plain GET with no request body, and unlike Submit and Print it
            // does not log the reply.
            using (WebClient client = new WebClient())
            {
                string resultXml = null;
                resultXml = Encoding.UTF8.GetString(client.DownloadData(_companyInfo.Service.QueryChannelUri));

                if (resultXml != null)
                {
                    XmlDocument xndoc = new XmlDocument();
                    xndoc.XmlResolver = null;
                    xndoc.LoadXml(resultXml);

                    // Children of the root element are read by position: the first is skipped, the
                    // second triggers the status check, and each later child is one channel.
                    XmlNodeList nodeList = xndoc.SelectSingleNode("root").ChildNodes;
                    List<JsonChannel> resultChannels = new List<JsonChannel>();
                    JsonChannel channel = null;
                    for (int i = 0; i < nodeList.Count; i++)
                    {
                        if (i == 0)
                        {
                            continue;
                        }
                        else if (i == 1)
                        {
                            // The status lookup is given the whole document, not nodeList[i]. A
                            // status other than "0" aborts the listing and throws with the reply's
                            // error_message as the exception text.
                            var status = CompanyInfoConfig.GetElementInnerText(xndoc, "status");
                            if (string.Compare(status, "0") != 0)
                            {
                                var message = CompanyInfoConfig.GetElementInnerText(xndoc, "error_message");
                                throw new Exception(message); //查渠道
                            }
                            continue;
                        }
                        channel = new JsonChannel();
                        // Each channel takes its code from the zx_type attribute and its title
                        // from the node's text, so a root with five children yields three
                        // channels.
                        channel.Code = CompanyInfoConfig.GetAttributeValue(nodeList[i], "zx_type");
                        channel.Title = nodeList[i].InnerText;
                        resultChannels.Add(channel);
                    }
                    return resultChannels;
                }
            }
            return null;
        }
    }
}
