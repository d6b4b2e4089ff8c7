/*
 * Adapts the SDK's provider interface to a carrier's web services so callers can submit an order,
 * look up its tracking number and request a label. Submit and refresh each build a SOAP envelope
 * with XmlTextWriter and post it as text/xml through RequestLogisticsInfo.HttpWebClient to a URI
 * held in the company info resolved in the constructor. Each logs the exchange and then reads the
 * reply by element name through CompanyInfoConfig. Printing instead posts a form body that carries
 * a token and an inline XML label request, then reads a success flag and a label URL from the XML
 * reply. The account token always comes from the auth info, while per-order options come from the
 * request's ConfigInfo lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics
{
    /// <summary>
    /// Provider for one carrier, so every call here targets the service URIs and company code
    /// looked up for the auth info's company.
    /// </summary>
    internal class FourPX : LogisticsProviderBase
    {
        /// <summary>
        /// Resolved once from the auth info's company. Its Code tags submit results and its Service
        /// supplies the submit, query and print URIs.
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;
        /// <summary>
        /// The base keeps the auth info as LogisticsAuthInfo, whose AuthInfo list later supplies
        /// the account token and the trackNumType switch.
        /// </summary>
        public FourPX(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo) => _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);

        /// <inheritdoc />
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // A null request or a request without OrderInfo is the only case that throws here.
            // Every other failure in GetSubmit comes back as a ResponseSubResult with IsSuccess
            // false.
            if (requestSubLogisticsData?.OrderInfo == null) throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            return GetSubmit(requestSubLogisticsData);
        }

        /// <summary>
        /// Outcomes map to results in three ways. A reply with ack Success gives a successful
        /// result. Any other reply throws a plain Exception whose message is caught below and
        /// returned. A WebException returns the HTTP error body, or its message when that body is
        /// blank.
        /// </summary>
        private IResponseSubResult GetSubmit(IRequestSubData data)
        {
            try
            {
                // The operation name becomes the local name of the element inside the SOAP Body,
                // so it must match the name the endpoint expects.
                var postData = BuildDataForCreateOrder(data.ChannelCode, data.OrderInfo, data.ConfigInfo, "createAndPreAlertOrderServiceNew");
                // The request is sent with an empty SoapAction header and a UTF-8 text/xml content
                // type, matching the UTF-8 decoding of the reply.
                var headerData = new RequestHeadData() { ContentType = "text/xml; charset=utf-8", SoapAction = "" };
                var responseData = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(_companyInfo.Service.SubmitUri, headerData, postData));
                // Logging happens before LoadXml, so the raw reply is recorded even when it is not
                // well-formed XML and parsing then throws.
                CompanyInfoHelper.LogAsyncObjData(data, postData, responseData);
                var doc = new XmlDocument();
                doc.LoadXml(responseData);
                // The comparison ignores case, so "success" and "SUCCESS" also count as accepted.
                if (string.Compare(CompanyInfoConfig.GetElementInnerText(doc, "ack"), "Success", true) == 0)
                {
                    var trackingNumber = CompanyInfoConfig.GetElementInnerText(doc, "trackingNumber");
                    var referenceNumber = CompanyInfoConfig.GetElementInnerText(doc, "referenceNumber");
                    var fpxOrderNo = CompanyInfoConfig.GetElementInnerText(doc, "fpxOrderNo");
                    if (string.IsNullOrWhiteSpace(trackingNumber))
                    {
                        var otherTracking = CompanyInfoConfig.GetElementInnerText(doc, "referenceNumber");
                    }
                    // The trackNumType setting chooses the tracking number. The value "4pxNo"
                    // returns fpxOrderNo, and anything else, including a missing setting, returns
                    // trackingNumber. PrintNo falls back to referenceNumber when trackingNumber is
                    // blank.
                    return new ResponseSubResult(_companyInfo.Code, data.ChannelCode)
                    {
                        IsSuccess = true,
                        TrackingNo = CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, "trackNumType") == "4pxNo" ? fpxOrderNo : trackingNumber,
                        RefreshNo = referenceNumber,
                        PrintNo = string.IsNullOrWhiteSpace(trackingNumber) ? referenceNumber : trackingNumber
                    };
                }
                else
                {
                    // The failure text joins three reply elements with CRLF, for example
                    // "code:X\r\ncnAction:Y\r\ncnMessage:Z". The catch below turns it into
                    // ErrorMessages.
                    var responseXmlStr = string.Empty;
                    responseXmlStr += string.Format("code:{0}", CompanyInfoConfig.GetElementInnerText(doc, "code"));
                    responseXmlStr += string.Format("\r\ncnAction:{0}", CompanyInfoConfig.GetElementInnerText(doc, "cnAction"));
                    responseXmlStr += string.Format("\r\ncnMessage:{0}", CompanyInfoConfig.GetElementInnerText(doc, "cnMessage"));
                    throw new Exception(responseXmlStr);
                }
            }
            catch (WebException webEx)
            {
                // A WebException with a response, such as an HTTP 500 reply, has its body read and
                // returned as the error, since that body usually holds more detail than the
                // exception message.
                if (webEx.Response != null)
                {
                    using (var streamReader = new StreamReader(webEx.Response.GetResponseStream(), Encoding.UTF8))
                    {
                        var strResult = streamReader.ReadToEnd();
                        // Joining a one-element array filtered for whitespace yields the string
                        // itself. This branch only runs when the body is non-blank.
                        if (!string.IsNullOrWhiteSpace(strResult)) return new ResponseSubResult(_companyInfo.Code, data.ChannelCode)
                        {
                            IsSuccess = false,
                            ErrorMessages = String.Join("-", new[] { strResult }.Where(t => !string.IsNullOrWhiteSpace(t)))
                        };
                    }
                }
                // Reached when there is no response or its body was blank, so the message is the
                // exception's own text. If that text were blank, the Join would give an empty
                // string.
                return new ResponseSubResult(_companyInfo.Code, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = String.Join("-", new[] { webEx.Message }.Where(t => !string.IsNullOrWhiteSpace(t)))
                };
            }
            catch (Exception ex)
            {
                // Also receives the Exception thrown for a non-Success ack, so carrier error codes
                // arrive here as ErrorMessages.
                return new ResponseSubResult(_companyInfo.Code, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = String.Join("-", new[] { ex.Message }.Where(t => !string.IsNullOrWhiteSpace(t)))
                };
            }
        }

        //四方物流XML下单数据模板

        private string BuildDataForCreateOrder(string channelCode, OrderInfo order, List<ConfigInfo> configValues, string server)
        {
            // If building the envelope throws, postDatXml is still returned as string.Empty.
            var postDatXml = string.Empty;
            try
            {
                using (var sw = new StringWriter())
                {
                    // The XmlTextWriter writes into sw, and the XML is only taken from sw after
                    // Flush and Close further down.
                    var writer = new XmlTextWriter(sw);
                    // The Envelope uses the SOAP 1.1 namespace under prefix "s". Body reuses the
                    // prefix by passing a null namespace.
                    writer.WriteStartElement("s", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                    writer.WriteStartElement("s", "Body", null);
                    // These xsi and xsd declarations are written as attributes of Body, because
                    // Body is the element still open.
                    writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                    writer.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
                    // Writing the operation with no prefix makes the given namespace the default
                    // one for this element.
                    writer.WriteStartElement(server, "entity.orderonline.api.fpx");
                    //arg0
                    writer.WriteStartElement("arg0", "");
                    // arg0 carries only the account token from the auth info, not from the
                    // per-order config list.
                    writer.WriteValue(CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, "AccountToken"));
                    writer.WriteEndElement();
                    //arg1
                    writer.WriteStartElement("arg1", "");
                    //写入下单xml数据模板
                    CompanyInfoConfig.WriteElement(writer, "city", order.City);
                    CompanyInfoConfig.WriteElement(writer, "consigneeEmail", order.Email);
                    CompanyInfoConfig.WriteElement(writer, "consigneeName", order.Contact);
                    CompanyInfoConfig.WriteElement(writer, "consigneePostCode", order.PostCode);
                    // Phone is preferred, and Tel is sent only when Phone is null or whitespace.
                    CompanyInfoConfig.WriteElement(writer, "consigneeTelephone", string.IsNullOrWhiteSpace(order.Phone) ? order.Tel : order.Phone);
                    // The weight is divided by 1000 and sent with two decimals when the result is
                    // at least 0.01, otherwise "1" is sent. For example, 2500 gives "2.50", 10
                    // gives "0.01" and 5 gives "1".
                    CompanyInfoConfig.WriteElement(writer, "customerWeight", ((double)order.Weight / 1000) >= 0.01 ? (order.Weight / 1000M).ToString("0.00") : "1");
                    // The consignee company name is read from the per-order config values, not
                    // from the order itself.
                    CompanyInfoConfig.WriteElement(writer, "consigneeCompanyName", CompanyInfoConfig.TryGetValue(configValues, "CompanyName"));
                    CompanyInfoConfig.WriteElement(writer, "consigneeFax", order.Fax);//收件人传真
                    CompanyInfoConfig.WriteElement(writer, "consigneeVatNo", order.TaxId/*收件人tax号*/);
                    // Each order detail becomes its own declareInvoice element inside arg1. The
                    // pieces, unit code and prices are written per line.
                    foreach (var orderDetail in order.OrderDetails)
                    {
                        writer.WriteStartElement("declareInvoice");
                        CompanyInfoConfig.WriteElement(writer, "declareNote", orderDetail.Remark);
                        CompanyInfoConfig.WriteElement(writer, "declarePieces", orderDetail.Quantity.ToString());
                        CompanyInfoConfig.WriteElement(writer, "declareUnitCode", CompanyInfoConfig.TryGetValue(configValues, "declareUnitCode"));
                        CompanyInfoConfig.WriteElement(writer, "hsCode", orderDetail.HsCode);
                        CompanyInfoConfig.WriteElement(writer, "name", orderDetail.SkuCode);//SKU_CODE
                        // DeclareValue is formatted to two decimals, so 3.5 is sent as "3.50".
                        CompanyInfoConfig.WriteElement(writer, "unitPrice", orderDetail.DeclareValue.ToString("0.00"));
                        CompanyInfoConfig.WriteElement(writer, "cName", orderDetail.TradeNameCn);
                        CompanyInfoConfig.WriteElement(writer, "eName", orderDetail.TradeNameEn);
                        writer.WriteEndElement();
                    }
                    // Every "UK" substring in the country code is replaced with "GB", so "UK" is
                    // sent as "GB".
                    CompanyInfoConfig.WriteElement(writer, "destinationCountryCode", order.CountryCode.Replace("UK", "GB"));
                    CompanyInfoConfig.WriteElement(writer, "hasBattery", CompanyInfoConfig.TryGetValue(configValues, "hasBattery"));
                    // When InsureType is blank, insurType is still passed to WriteElement, but no
                    // insurValue is written.
                    var InsureType = CompanyInfoConfig.TryGetValue(configValues, "InsureType");
                    CompanyInfoConfig.WriteElement(writer, "insurType", InsureType);
                    if (!string.IsNullOrWhiteSpace(InsureType))
                        CompanyInfoConfig.WriteElement(writer, "insurValue",
                            CompanyInfoConfig.TryGetValue(configValues, "InsureAmount"));
                    CompanyInfoConfig.WriteElement(writer, "mctCode", CompanyInfoConfig.TryGetValue(configValues, "LogisticsTypeValue"));
                    CompanyInfoConfig.WriteElement(writer, "orderNo", order.PackageNumber);
                    // The piece count comes from order.TotalQuantity and is not summed from the
                    // detail quantities.
                    CompanyInfoConfig.WriteElement(writer, "pieces", order.TotalQuantity.ToString());
                    CompanyInfoConfig.WriteElement(writer, "productCode", channelCode);
                    CompanyInfoConfig.WriteElement(writer, "returnSign", CompanyInfoConfig.TryGetValue(configValues, "IsRetrun"));
                    // A null SenderAddress makes every shipper value null through the
                    // null-conditional access.
                    var sender = order.SenderAddress;
                    CompanyInfoConfig.WriteElement(writer, "shipperAddress", sender?.StreetAddress);
                    CompanyInfoConfig.WriteElement(writer, "shipperCity", sender?.City);
                    CompanyInfoConfig.WriteElement(writer, "shipperStateOrProvince", sender?.Province);
                    CompanyInfoConfig.WriteElement(writer, "shipperCompanyName", sender?.CompanyName);
                    CompanyInfoConfig.WriteElement(writer, "shipperFax", sender?.Fax);
                    CompanyInfoConfig.WriteElement(writer, "shipperName", sender?.Name);
                    CompanyInfoConfig.WriteElement(writer, "shipperPostCode", sender?.PostCode);
                    CompanyInfoConfig.WriteElement(writer, "shipperTelephone", sender?.Phone);
                    CompanyInfoConfig.WriteElement(writer, "stateOrProvince", order.Province);
                    CompanyInfoConfig.WriteElement(writer, "street", order.Address);
                    CompanyInfoConfig.WriteElement(writer, "trackingNumber", order.TrackingNo);
                    // This closes arg1. The next three calls close the operation, Body and
                    // Envelope in that order, and the order must match the opening calls.
                    writer.WriteEndElement();
                    //arg1 end
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.Flush();
                    writer.Close();
                    // Taken after Close so that any output still buffered in the writer is
                    // included.
                    postDatXml = sw.ToString();
                }
            }
            catch (Exception ex)
            {
            }
            return postDatXml;
        }

        /// <inheritdoc />
        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
        {
            // A null request or a blank RefreshNo throws here. The check on the next line repeats
            // the RefreshNo test.
            if (string.IsNullOrWhiteSpace(requestRefreshData?.RefreshNo)) throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            if (string.IsNullOrWhiteSpace(requestRefreshData.RefreshNo)) throw new RequestParamException("RefreshNo_NULL", "刷新单号不能为空!");
            try
            {
                // The refresh number is sent as arg1 of a lookup on the query URI instead of the
                // submit URI.
                var postData = RefreshData(requestRefreshData.RefreshNo, LogisticsAuthInfo.AuthInfo, "findTrackingNumberService");
                var headerData = new RequestHeadData() { ContentType = "text/xml; charset=utf-8", SoapAction = "" };
                var responseData = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(_companyInfo.Service.QueryUri, headerData, postData));
                CompanyInfoHelper.LogAsyncObjData(requestRefreshData, postData, responseData);
                var doc = new XmlDocument();
                doc.LoadXml(responseData);
                if (string.Compare(CompanyInfoConfig.GetElementInnerText(doc, "ack"), "Success", true) == 0)
                {
                    var trackingNumber = CompanyInfoConfig.GetElementInnerText(doc, "trackingNumber");
                    // The tracking number falls back to referenceNumber when the reply's
                    // trackingNumber is blank. The chosen value fills both TrackingNo and PrintNo.
                    var otherTracking = string.IsNullOrWhiteSpace(trackingNumber) ?
                        CompanyInfoConfig.GetElementInnerText(doc, "referenceNumber") :
                        trackingNumber;
                    // The result takes its codes from the request, not from _companyInfo as submit
                    // does.
                    return new ResponseRefreshResult(requestRefreshData.CompanyCode, requestRefreshData.ChannelCode)
                    {
                        IsSuccess = true,
                        TrackingNo = otherTracking,
                        RefreshNo = requestRefreshData.RefreshNo,
                        PrintNo = otherTracking
                    };
                }
                else
                {
                    // A non-Success ack is returned as a failed result here rather than thrown.
                    // The message uses the same code, cnAction and cnMessage layout as submit.
                    var responseXmlStr = string.Empty;
                    responseXmlStr += string.Format("code:{0}", CompanyInfoConfig.GetElementInnerText(doc, "code"));
                    responseXmlStr += string.Format("\r\ncnAction:{0}", CompanyInfoConfig.GetElementInnerText(doc, "cnAction"));
                    responseXmlStr += string.Format("\r\ncnMessage:{0}", CompanyInfoConfig.GetElementInnerText(doc, "cnMessage"));
                    return new ResponseRefreshResult(requestRefreshData.CompanyCode, requestRefreshData.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorMessages = responseXmlStr
                    };
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a WebException or malformed XML, is rethrown as a plain
                // Exception that keeps only the message, so callers cannot catch it by its
                // original type.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Builds the same envelope layout as BuildDataForCreateOrder, but under a different
        /// operation namespace. arg1 holds only the number being looked up.
        /// </summary>
        private string RefreshData(string number, List<ConfigInfo> configs, string service)
        {
            // Stays string.Empty if writing the envelope throws.
            var postDatXml = string.Empty;
            try
            {
                using (var sw = new StringWriter())
                {
                    var writer = new XmlTextWriter(sw);
                    writer.WriteStartElement("s", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                    writer.WriteStartElement("s", "Body", null);
                    writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                    writer.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
                    // The service name becomes the operation element in the orderonlinetool
                    // namespace, which differs from the one used for order creation.
                    writer.WriteStartElement(service, "entity.orderonlinetool.api.fpx");
                    //arg0
                    writer.WriteStartElement("arg0", "");
                    writer.WriteValue(CompanyInfoConfig.TryGetValue(configs, "AccountToken"));
                    writer.WriteEndElement();
                    //arg1
                    writer.WriteStartElement("arg1", "");
                    writer.WriteValue(number);
                    writer.WriteEndElement();
                    //arg1 end
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.Flush();
                    writer.Close();
                    postDatXml = sw.ToString();
                }
            }
            catch (Exception ex)
            {
            }
            return postDatXml;
        }

        /// <inheritdoc />
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            // Print needs a request and at least one PrintDatas entry, otherwise it throws before
            // any request is sent.
            if (requestPrintData == null) throw new RequestParamException("PrintData_NULL", "请求数据不能为空!");
            if (requestPrintData.PrintDatas == null || !requestPrintData.PrintDatas.Any())
                throw new RequestParamException("PrintNo_Null", "打印单号不能为空!");
            // printType stays empty unless some ConfigInfo has Identity "PrintType". The first
            // match wins and becomes labelSize.
            var printType = string.Empty;
            if (requestPrintData?.ConfigInfos != null)
                foreach (var configInfo in requestPrintData.ConfigInfos)
                {
                    if (configInfo.Identity == "PrintType")
                    {
                        printType = configInfo.ConfigValue.ToString();
                        break;
                    }
                }
            // Only the first PrintDatas entry is used. All of its PrintNos go into one label
            // request.
            var postData = GetPostData(requestPrintData.PrintDatas[0].PrintNos, requestPrintData.ConfigInfos, printType); ;
            // This endpoint takes a form-encoded body rather than SOAP, so no SoapAction is set.
            var headerData = new RequestHeadData() { ContentType = "application/x-www-form-urlencoded" };
            // This call sits outside the try, so anything it throws is not converted into a failed
            // result.
            var responseData = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(_companyInfo.Service.PrintUri, headerData, postData));
            CompanyInfoHelper.LogAsyncObjData(requestPrintData, postData, responseData);
            try
            {
                var xdoc = new XmlDocument();
                xdoc.LoadXml(responseData);
                // When there is no success element, the indexer returns null and reading InnerText
                // throws. bool.Parse also throws on text other than true or false. Both cases end
                // in the catch below.
                var isSuccess = bool.Parse(xdoc.GetElementsByTagName("success")[0].InnerText);
                if (isSuccess)
                {
                    // On success the text of the first data element is returned as the label Url.
                    var pdfUrl = xdoc.GetElementsByTagName("data")[0].InnerText;
                    return new ResponsePrintResult() { IsSuccess = true, Url = pdfUrl };
                }
            }
            catch (Exception ex)
            {
                return new ResponsePrintResult()
                {
                    IsSuccess = false,
                    ErrorMessages = String.Join("-", new[] { ex.Message }.Where(t => !string.IsNullOrWhiteSpace(t)))
                };
            }
            // Reached when success is false. The raw reply becomes the error message, or an empty
            // string if the reply is blank.
            return new ResponsePrintResult()
            {
                IsSuccess = false,
                ErrorMessages = String.Join("-", new[] { responseData }.Where(t => !string.IsNullOrWhiteSpace(t)))
            };
        }

        /// <summary>
        /// Builds "token=&lt;token&gt;&amp;request=&lt;labelRequest&gt;…&lt;/labelRequest&gt;". The
        /// label XML is concatenated as text, with labelFormat pdf, labelType 3 and labelSize set
        /// from printType.
        /// </summary>
        private string GetPostData(List<string> logisticsNos, List<ConfigInfo> configValues, string printType)
        {
            var str = new StringBuilder();
            // The token comes from the auth info. The isPrintPeihuo flag comes from the print
            // request's config values.
            str.Append("token=" + CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, "AccountToken"));
            str.Append("&request=");
            str.Append("<labelRequest><printConfig>");
            str.Append("<labelFormat>pdf</labelFormat>");
            str.Append("<labelType>3</labelType>");
            str.Append("<labelSize>" + printType + "</labelSize>");
            str.Append("<label>");
            str.Append("<isPrintPeihuo>" + CompanyInfoConfig.TryGetValue(configValues, "isPrintPeihuo") + "</isPrintPeihuo>");
            str.Append("</label>");
            str.Append("</printConfig><trackingNumbers>");
            // Each number becomes its own trackingNumber element, in list order, inside
            // trackingNumbers.
            foreach (var item in logisticsNos)
            {
                str.Append("<trackingNumber>" + item + "</trackingNumber>");
            }
            str.Append("</trackingNumbers></labelRequest>");
            return str.ToString();
        }
    }
}
