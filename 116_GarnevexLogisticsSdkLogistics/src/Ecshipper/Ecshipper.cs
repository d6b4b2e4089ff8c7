/*
 * Submits orders to an XML-over-HTTP shipping service and fetches their labels. SubMit posts the
 * order body built by EcshipperHelper, and only when that reply's Status is "success" does it
 * request a tracking number for the same PackageNumber. If the tracking request fails, it asks the
 * service to delete the order before returning the error. Print posts a print request and returns
 * the response body as label bytes unless the service answers with XML. Each request carries the
 * same version and APIToken headers, and exceptions raised while calling the service are caught
 * and reported through the result object.
 */
using System;
using System.Net;
using System.Xml;
using System.Text;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common;

// ReSharper disable once CheckNamespace
namespace Garnevex.Logistics.Sdk.Logistics.Ecshipper
{
    class Ecshipper : LogisticsProviderBase
    {
        /// <summary>
        /// Company record looked up once from the auth info's LogisticsCompany; only its Code is
        /// read here, to stamp each result with the provider code.
        /// </summary>
        readonly ILogisticsCompanyInfo _companyInfo;

        /// <summary>
        /// Credentials for this instance; SubMit and Print read CustomerId and AccountToken from
        /// its AuthInfo on every call.
        /// </summary>
        Garnevex.Logistics.Sdk.Properties.ILogisticsAuthInfo _logisticsAuthInfo { get; set; }

        public Ecshipper(Garnevex.Logistics.Sdk.Properties.ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _logisticsAuthInfo = logisticsAuthInfo;
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        /// <summary>
        /// 发送物流订单
        /// </summary>
        /// <param name="requestSubLogisticsData">发送物流demo</param>
        /// <returns>物流订单返回</returns>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            IResponseSubResult rs = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);
            // CustomerId becomes the SellerAccountName of the order XML, and AccountToken goes
            // into the APIToken header of each request.
            var customerId = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "CustomerId");
            var AccountToken = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AccountToken");
            try
            {
                using (WebClient wc = new WebClient())
                {
                    wc.Headers["version"] = "1.0";
                    wc.Headers["APIToken"] = AccountToken;
                    wc.Headers.Add("User-Agent", "Fiddler");
                    wc.Headers.Add("Content-Type", "text/xml");
                    // The body is built once, outside the retry loop, so every attempt posts
                    // identical XML.
                    var param = EcshipperHelper.GetPostData(requestSubLogisticsData, customerId);
                    // Counts attempts, not failures: it is raised before each upload, so four
                    // failures in a row end with a failure result, while success on any of
                    // attempts one to four breaks out with rparam set.
                    int NumException = 0;
                    string rparam;
                    while (true)
                    {
                        try
                        {
                            NumException = NumException + 1;
                            byte[] resultBuffer = wc.UploadData(EcshipperHelper.addorupdateorder, "POST",
                                Encoding.UTF8.GetBytes(param));
                            rparam = Encoding.UTF8.GetString(resultBuffer);
                            break;
                        }
                        catch
                        {
                            // Any exception from the upload is swallowed and the upload is retried
                            // at once; only the fourth failure returns the generic API error, and
                            // the exception text is dropped.
                            if (NumException > 3)
                            {
                                IResponseSubResult t = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);
                                t.ErrorMessages = "东莞邮局API异常！";
                                t.IsSuccess = false;
                                return t;
                            }
                        }
                    }
                    //记录日志
                    CompanyInfoHelper.LogAsyncObjData(requestSubLogisticsData, param, rparam);
                    //结果返回处理
                    XmlDocument xml = new XmlDocument();
                    // Clearing XmlResolver stops the parser from fetching external DTDs or
                    // entities named in the response.
                    xml.XmlResolver = null;
                    xml.LoadXml(rparam);
                    // Only a Status of exactly "success" counts, and case matters; anything else
                    // takes the error branch below.
                    if (string.Compare(CompanyInfoConfig.GetElementInnerText(xml, "Status"), "success") == 0)
                    {
                        // The tracking request uses a second client, so the four headers are set
                        // again on it.
                        using (WebClient wc1 = new WebClient())
                        {
                            wc1.Headers["version"] = "1.0";
                            wc1.Headers["APIToken"] = AccountToken;
                            wc1.Headers.Add("User-Agent", "Fiddler");
                            wc1.Headers.Add("Content-Type", "text/xml");
                            // Tracking is requested by PackageNumber, the same value GetPostData
                            // sent as OrderId; passing true adds the EubPrintProductFormat element
                            // to the request.
                            var sparam = EcshipperHelper.GetPostTrackingData(requestSubLogisticsData.OrderInfo.PackageNumber, true);
                            var resultBuffer1 = wc1.UploadData(EcshipperHelper.applytracking, "POST",
                                Encoding.UTF8.GetBytes(sparam));
                            var resultString1 = Encoding.UTF8.GetString(resultBuffer1);                            
                            XmlDocument xml2 = new XmlDocument();
                            xml2.XmlResolver = null;
                            xml2.LoadXml(resultString1);
                            if (string.Compare(CompanyInfoConfig.GetElementInnerText(xml2, "Status"), "success") == 0)
                            {
                                // TrackingNo becomes the result's tracking number and OrderId is
                                // stored as PrintNo; Print posts PrintNos entries as OrderId
                                // values.
                                var trackingNo = CompanyInfoConfig.GetElementInnerText(xml2, "TrackingNo");
                                var orderId = CompanyInfoConfig.GetElementInnerText(xml2, "OrderId");
                                // A success status without a tracking number is still reported as
                                // a failure, and in that case the order is not deleted.
                                if (!string.IsNullOrWhiteSpace(trackingNo))
                                {
                                    IResponseSubResult t = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                                    {
                                        TrackingNo = trackingNo
                                    };
                                    t.IsSuccess = true;
                                    t.PrintNo = orderId;
                                    return t;
                                }
                                else
                                {
                                    IResponseSubResult t = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);
                                    t.ErrorMessages = "东莞邮局API异常！";
                                    t.IsSuccess = false;
                                    return t;
                                }
                            }
                            else
                            {
                                //失败调取订单删除接口
                                var errorCode = CompanyInfoConfig.GetElementInnerText(xml2, "ErrorCode");
                                // The error text takes the form 【code】：message, built from
                                // ErrorCode and ErrorMsg.
                                var resultCode = "【" + errorCode + "】：" + CompanyInfoConfig.GetElementInnerText(xml2, "ErrorMsg");
                                if (string.IsNullOrWhiteSpace(resultCode))
                                {
                                    resultCode = CompanyInfoConfig.GetElementInnerText(xml2, "error");
                                }
                                // Passing false leaves only the OrderId in the body, so an order
                                // whose tracking request failed is removed from the service before
                                // the error is returned.
                                var sparam2 = EcshipperHelper.GetPostTrackingData(requestSubLogisticsData.OrderInfo.PackageNumber, false);
                                // The delete call goes through the outer client wc and its
                                // response is not inspected; an exception here is caught below and
                                // replaces the tracking error text.
                                var resultBuffer2 = wc.UploadData(EcshipperHelper.deleteorder, "POST",
                                    Encoding.UTF8.GetBytes(sparam2));
                                var resultString2 = Encoding.UTF8.GetString(resultBuffer2);                                    
                                IResponseSubResult t = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);
                                t.ErrorMessages = resultCode;
                                t.IsSuccess = false;
                                return t;
                            }
                        }
                    }
                    else
                    {
                        // When order submission fails, the message comes from the Error element,
                        // or from ErrorMsg when Error is blank.
                        var error = CompanyInfoConfig.GetElementInnerText(xml, "Error");
                        if (string.IsNullOrWhiteSpace(error))
                        {
                            error = CompanyInfoConfig.GetElementInnerText(xml, "ErrorMsg");
                        }
                        IResponseSubResult t = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);
                        t.ErrorMessages = error;
                        t.IsSuccess = false;
                        return t;
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures from parsing, logging and the tracking and delete calls, and
                // returns the exception message as the error text.
                IResponseSubResult t = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);
                t.ErrorMessages = ex.Message;
                t.IsSuccess = false;
                return t;
            }
        }

        /// <summary>
        /// 物流打印
        /// </summary>
        /// <param name="requestPrintData">物流打印对象</param>
        /// <returns>物流结果</returns>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            // One result object is filled in by each branch and returned at the end, after
            // logging.
            IResponsePrintResult rs = new ResponsePrintResult();
            var AccountToken = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AccountToken");
            try
            {
                using (WebClient wc = new WebClient())
                {
                    wc.Headers["version"] = "1.0";
                    wc.Headers["APIToken"] = AccountToken;
                    wc.Headers.Add("User-Agent", "Fiddler");
                    wc.Headers.Add("Content-Type", "text/xml");
                    // The body is built inside the try, so an empty PrintDatas surfaces as an
                    // error message rather than an exception.
                    var param = EcshipperHelper.GetPostData(requestPrintData);
                    var responsedata = wc.UploadData(EcshipperHelper.printorder, "POST", Encoding.UTF8.GetBytes(param));
                    // The content type decides the outcome: anything that is not text/xml is taken
                    // as the label file and returned as raw bytes, while an XML body is an error
                    // report whose error element becomes the message.
                    if (wc.ResponseHeaders[HttpResponseHeader.ContentType].IndexOf("text/xml") < 0)
                    {
                        rs.ByteBuffer = responsedata;
                        rs.IsSuccess = true;
                    }
                    else
                    {
                        var resultString = Encoding.UTF8.GetString(responsedata);
                        XmlDocument xml2 = new XmlDocument();
                        xml2.XmlResolver = null;
                        xml2.LoadXml(resultString);
                        rs.ErrorMessages = CompanyInfoConfig.GetElementInnerText(xml2, "error");
                        rs.IsSuccess = false;
                    }
                    // Logging runs only once the upload has returned, and it logs the result
                    // object rather than the raw response.
                    CompanyInfoHelper.LogAsyncObjData(requestPrintData, param, rs);
                }
            }
            catch (Exception ex)
            {
                rs.ErrorMessages = ex.Message;
                rs.IsSuccess = false;
            }
            return rs;
        }
    }
}
