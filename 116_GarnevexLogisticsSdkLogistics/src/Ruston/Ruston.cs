/*
 * Talks to one carrier directly over HTTP rather than through a shared system class. SubMit posts
 * a SOAP envelope built by RustonHelper to the company's submit address and reads the XML reply,
 * while Print only builds a label URL and sends no request. Both take the account token from the
 * auth info and the service addresses from the company info resolved in the constructor. Errors
 * met while sending or parsing are returned in ErrorMessages rather than thrown.
 */
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Properties;
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;

namespace Garnevex.Logistics.Sdk.Logistics.Ruston
{
    internal class Ruston : LogisticsProviderBase
    {
        /// <summary>
        /// 物流接口公司信息
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;
        private ILogisticsAuthInfo _logisticsAuthInfo { get; set; }

        public Ruston(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _logisticsAuthInfo = logisticsAuthInfo;
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            var result = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);
            // The envelope is built outside the try, so missing order, sender or config data
            // throws to the caller instead of landing in ErrorMessages.
            var token = _logisticsAuthInfo.AuthInfo.TryGetValue("AccountToken");
            //数据组合
            var postData = RustonHelper.GetPostXmlData(requestSubLogisticsData, token);
            using (var webclient = new WebClient())
            {
                //请求头设置
                webclient.Headers.Add("Content-Type", "application/x-www-form-urlencoded;charset=utf-8");
                try
                {
                    var htmlCode = Encoding.UTF8.GetString(webclient.UploadData(_companyInfo.Service.SubmitUri, "POST",
                        Encoding.UTF8.GetBytes(postData)));
                    // The envelope and the raw reply are logged before parsing, so a reply that is
                    // not valid XML is still recorded.
                    CompanyInfoHelper.LogAsyncObjData(requestSubLogisticsData, postData, htmlCode);
                    var jsonNode = new XmlDocument();
                    jsonNode.LoadXml(htmlCode);//返回的实体
                    var status = jsonNode.GetElementInnerText("ack");
                    // Only the exact, case-sensitive ack text Success counts; any other value goes
                    // to the error branch.
                    if (status == "Success")
                    {
                        var trackingNo = jsonNode.GetElementInnerText("trackingNumber");
                        var refNo = jsonNode.GetElementInnerText("referenceNumber");
                        result.TrackingNo = trackingNo;
                        result.ReferenceNo = refNo;
                        result.IsSuccess = true;
                        return result;
                    }
                    else
                    {
                        //错误标识
                        var errorCodeCn = jsonNode.GetElementInnerText("cnMessage");
                        var errorCodeEnAction = jsonNode.GetElementInnerText("cnAction");
                        var errorMsgCn = jsonNode.GetElementInnerText("enMessage");
                        var errorCodeCnAction = jsonNode.GetElementInnerText("enAction");
                        // Joins cnMessage, cnAction, enMessage and enAction in that order, e.g.
                        // values a, b, c, d give a,b。c,d。; IsSuccess is not set on this path.
                        result.ErrorMessages = $"{errorCodeCn},{errorCodeEnAction}。{errorMsgCn},{errorCodeCnAction}。";
                    }
                }
                catch (Exception ex)
                {
                    // Network and XML parse errors end here; only the exception message is kept.
                    result.ErrorMessages = ex.Message;
                }
            }
            return result;
        }

        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            var result = new ResponsePrintResult();
            var token = _logisticsAuthInfo.AuthInfo.TryGetValue("AccountToken");
            // Nullable: it is null when ConfigInfos is missing, and only a true value adds the
            // printPeihuo flag below.
            var printCargo = requestPrintData.ConfigInfos?.TryGetValueBool("PrintCargo");
            try
            {
                var printUrl = _companyInfo.Service.PrintUri + "?token={0}&orderCode={1}&printMode=v&printWhich=all";
                // Every print number of every print data is joined with commas, e.g. PrintNos [A1,
                // A2] and [B1] give orderCode=A1,A2,B1; the token and numbers are inserted as
                // given.
                var url = string.Format(printUrl, token, string.Join(",", requestPrintData.PrintDatas.SelectMany((a => a.PrintNos))));
                if (printCargo == true)
                {
                    url += "&printPeihuo=Y";
                }
                result.Url = url;
                // Success here only means the URL was built; no request is made to check it.
                result.IsSuccess = true;
                CompanyInfoHelper.LogAsyncObjData(requestPrintData, "", result);
                return result;
            }
            catch (Exception ex)
            {
                result.ErrorMessages = ex.Message;
            }
            return result;
        }
    }
}
