/*
 * Connects the SDK's provider contract to a carrier's JSON web API for placing orders, re-reading
 * order numbers, fetching labels and listing shipping channels. Each operation builds a JSON body
 * (orders through ShunYouNewHelper.GetOrderData, the others inline) and posts it with WebClient to
 * a URI from the company info resolved in the constructor. The developer and user tokens from the
 * auth settings are also sent as headers. Replies are parsed with JObject: an ack of "success"
 * leads into data.resultList, and anything else turns errorCode and errorMsg into a failed result
 * or, for channels, an exception. The order number returned by submit is stored as RefreshNo and
 * PrintNo, so later refresh and print calls send it back.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.ShunYouNew
{
    /// <summary>
    /// One instance serves one set of auth settings; the company info it looks up supplies the
    /// result Code and the four service URIs used below.
    /// </summary>
    internal class ShunYouNew : LogisticsProviderBase
    {
        private readonly ILogisticsCompanyInfo _companyInfo;

        private ILogisticsAuthInfo _logisticsAuthInfo { get; set; }

        public ShunYouNew(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _logisticsAuthInfo = logisticsAuthInfo;
            // Resolved once from the auth's LogisticsCompany, so every call of this instance
            // targets the same company's URIs.
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        /// <summary>
        /// 对接平台物流下单
        /// </summary>
        /// <param name="requestSubLogisticsData">对外的请求参数</param>
        /// <returns>对外的返回结果</returns>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // Created up front with the company code and channel; it is filled only on a success
            // entry, and it is also what comes back if the reply reports success with an empty
            // resultList.
            IResponseSubResult responseSubLogisticsResult = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);
            // Checked before the body is built, since GetOrderData reads senderAddress.Email
            // directly; without a sender the call ends here with no request sent.
            if (requestSubLogisticsData.OrderInfo.SenderAddress == null)
                throw new Exception("寄件人地址不能为空！");
            var jsonData = ShunYouNewHelper.GetOrderData(requestSubLogisticsData, _companyInfo, _logisticsAuthInfo);
            using (var wc = new WebClient())
            {
                wc.Headers["Content-Type"] = "application/json";
                // The tokens go in headers here and are also inside the JSON body built by
                // GetOrderData.
                wc.Headers["apiLogUserToken"] = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "UserToken");
                wc.Headers["apiDevUserToken"] = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "DeveloperToken");
                try
                {
                    var uri = _companyInfo.Service.SubmitUri;
                    // Both the request and the reply are UTF-8; a failing HTTP status makes
                    // UploadData throw a WebException, which the catch below passes on unchanged.
                    var result = Encoding.UTF8.GetString(wc.UploadData(uri, "POST", Encoding.UTF8.GetBytes(jsonData)));
                    // Called before parsing, so it also receives replies that JObject.Parse would
                    // reject.
                    CompanyInfoHelper.LogAsyncObjData(requestSubLogisticsData, jsonData, result);
                    var jobj = JObject.Parse(result);
                    // Only the top-level ack decides between the resultList path and the top-level
                    // errorCode/errorMsg path.
                    if (jobj["ack"].Value<string>() == "success")
                    {
                        var data = jobj["data"].Value<JObject>()["resultList"].Value<JArray>();
                        var UseSyOrderNo = ShunYouNewHelper.UseSyOrderNo(requestSubLogisticsData.ConfigInfo);
                        // Only the first entry is examined, because both the success branch and
                        // the error branch return.
                        foreach (var each in data)
                        {
                            var syOrderNo = each.Value<string>("syOrderNo");
                            var customerOrderNo = each.Value<string>("customerOrderNo");
                            var trackingNumber = each.Value<string>("trackingNumber");
                            var processStatus = each.Value<string>("processStatus");
                            var repeatUploadStatus = each.Value<string>("repeatUploadStatus");
                            if (processStatus == "success")
                            {
                                // With OrderNoType unset or "1", the reported tracking number is
                                // the carrier's syOrderNo instead of trackingNumber.
                                if (UseSyOrderNo)
                                    trackingNumber = syOrderNo;
                                responseSubLogisticsResult.TrackingNo = trackingNumber;
                                // RefreshNo and PrintNo are always syOrderNo, whatever OrderNoType
                                // says; this is what RefreshLogisticsNo and Print later send in
                                // orderNoList.
                                responseSubLogisticsResult.RefreshNo = syOrderNo;
                                responseSubLogisticsResult.PrintNo = syOrderNo;
                                responseSubLogisticsResult.IsSuccess = true;
                                return responseSubLogisticsResult;
                            }
                            // Per-entry errors are joined as code:message; — for example, codes E1
                            // and E2 with messages a and b give "E1:a;E2:b;".
                            var errorsArr = each["errorList"].Value<JArray>();
                            var errorMsg = "";
                            foreach (var eachError in errorsArr)
                            {
                                var errorCode = eachError["errorCode"].Value<string>();
                                var message = eachError["errorMsg"].Value<string>();
                                errorMsg += errorCode + ":" + message + ";";
                            }
                            return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode) { ErrorMessages = errorMsg, IsSuccess = false };
                        }
                    }
                    else
                    {
                        // When ack is not success, the failure sits at the top level, so a single
                        // errorCode:errorMsg pair is returned.
                        var errorCode = jobj["errorCode"].Value<string>();
                        var errorMsg = jobj["errorMsg"].Value<string>();

                        return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode) { ErrorMessages = errorCode + ":" + errorMsg, IsSuccess = false };
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
            return responseSubLogisticsResult;
        }

        /// <summary>
        /// 刷新物流单号
        /// </summary>
        /// <param name="requestRefreshData"></param>
        /// <returns></returns>
        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
        {
            // Returned unchanged if the reply succeeds but resultList is empty.
            IResponseRefreshResult responseRefreshLogisticsResult = new ResponseRefreshResult(_companyInfo.Code, requestRefreshData.ChannelCode);
            using (var wc = new WebClient())
            {
                // The body asks about a single number, the RefreshNo that submit set to the
                // carrier order number.
                var jsonData = JsonConvert.SerializeObject(new
                {
                    apiDevUserToken = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "DeveloperToken"),
                    apiLogUserToken = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "UserToken"),
                    data = new
                    {
                        orderNoList = new ArrayList() { requestRefreshData.RefreshNo }
                    }
                });
                wc.Headers["Content-Type"] = "application/json";
                wc.Headers["apiLogUserToken"] = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "UserToken");
                wc.Headers["apiDevUserToken"] = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "DeveloperToken");
                var uri = _companyInfo.Service.QueryUri;
                // UploadData without a method argument posts over HTTP, the same as the explicit
                // "POST" on submit.
                var result = Encoding.UTF8.GetString(wc.UploadData(uri, Encoding.UTF8.GetBytes(jsonData)));
                CompanyInfoHelper.LogAsyncObjData(requestRefreshData, jsonData, result);
                var jobj = JObject.Parse(result);
                if (jobj["ack"].Value<string>() == "success")
                {
                    var data = jobj["data"].Value<JObject>()["resultList"].Value<JArray>();
                    // As on submit, only the first result entry is used before returning.
                    foreach (var each in data)
                    {
                        var orderNo = each.Value<string>("orderNo");
                        var trackingNumber = each.Value<string>("trackingNumber");
                        // As on submit, the OrderNoType setting decides whether the carrier order
                        // number stands as tracking number; with no settings it does.
                        if (requestRefreshData.ConfigInfo == null || ShunYouNewHelper.UseSyOrderNo(requestRefreshData.ConfigInfo))
                            trackingNumber = orderNo;
                        responseRefreshLogisticsResult.TrackingNo = trackingNumber;
                        // RefreshNo and PrintNo stay as orderNo, so later refreshes and prints
                        // keep using the same number.
                        responseRefreshLogisticsResult.RefreshNo = orderNo;
                        responseRefreshLogisticsResult.PrintNo = orderNo;
                        responseRefreshLogisticsResult.IsSuccess = true;
                        return responseRefreshLogisticsResult;
                    }
                }
                else
                {
                    var errorCode = jobj["errorCode"].Value<string>();
                    var errorMsg = jobj["errorMsg"].Value<string>();

                    return new ResponseRefreshResult(_companyInfo.Code, requestRefreshData.ChannelCode) { ErrorMessages = errorCode + ":" + errorMsg, IsSuccess = false };
                }
            }
            return responseRefreshLogisticsResult;
        }

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="requestPrintData">打印参数</param>
        /// <returns>打印内容</returns>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            // Only IsSuccess and Url are filled; this result carries no company code or channel.
            IResponsePrintResult responsePrintLogisticsResult = new ResponsePrintResult();
            var jsonData = JsonConvert.SerializeObject(new
            {
                apiDevUserToken = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "DeveloperToken"),
                apiLogUserToken = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "UserToken"),
                data = new
                {
                    orderNoList = new ArrayList(requestPrintData.PrintDatas.SelectMany(p => p.PrintNos).ToList()),
                    printType = 0,
                    labelType = 1
                }
            });

            using (var wc = new WebClient())
            {
                wc.Headers["Content-Type"] = "application/json";
                wc.Headers["apiLogUserToken"] = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "UserToken");
                wc.Headers["apiDevUserToken"] = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "DeveloperToken");
                var uri = _companyInfo.Service.PrintUri;
                var result = Encoding.UTF8.GetString(wc.UploadData(uri, Encoding.UTF8.GetBytes(jsonData)));
                CompanyInfoHelper.LogAsyncObjData(requestPrintData, jsonData, result);
                var jobj = JObject.Parse(result);
                if (jobj["ack"].Value<string>() == "success")
                {
                    var dataObj = jobj["data"].Value<JObject>();
                    var resultArr = dataObj["resultList"].Value<JArray>();
                    // The first entry's processStatus decides the whole call: success returns the
                    // batch-level data.labelPath, and anything else returns that entry's own
                    // errorCode and errorMsg, not an errorList as on submit.
                    foreach (var each in resultArr)
                    {
                        var processStatus = each.Value<string>("processStatus");
                        if (processStatus == "success")
                        {
                            responsePrintLogisticsResult.IsSuccess = true;
                            responsePrintLogisticsResult.Url = dataObj["labelPath"].Value<string>();
                            return responsePrintLogisticsResult;
                        }
                        else
                        {
                            var errorCode = each.Value<string>("errorCode");
                            var errorMsg = each.Value<string>("errorMsg");
                            return new ResponsePrintResult { IsSuccess = false, ErrorMessages = errorCode + ":" + errorMsg };
                        }
                    }
                }
                else
                {
                    var errorCode = jobj["errorCode"].Value<string>();
                    var errorMsg = jobj["errorMsg"].Value<string>();

                    return new ResponsePrintResult { IsSuccess = false, ErrorMessages = errorCode + ":" + errorMsg };
                }
            }
            // Reached only when ack is success and resultList is empty.
            return responsePrintLogisticsResult;
        }

        /// <summary>
        /// 渠道
        /// </summary>
        /// <returns></returns>
        public override List<JsonChannel> GetLogisticsChannels()
        {
            // The channel request carries only the tokens and an empty data object.
            var requestData = JsonConvert.SerializeObject(new
            {
                apiDevUserToken = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "DeveloperToken"),
                apiLogUserToken = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "UserToken"),
                data = new { }
            });

            using (var wc = new WebClient())
            {
                wc.Headers["Content-Type"] = "application/json";
                wc.Headers["apiLogUserToken"] = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "UserToken");
                wc.Headers["apiDevUserToken"] = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "DeveloperToken");

                var uri = _companyInfo.Service.QueryChannelUri;
                // Unlike the other operations, this exchange is not passed to LogAsyncObjData.
                var result = Encoding.UTF8.GetString(wc.UploadData(uri, Encoding.UTF8.GetBytes(requestData)));
                var jsonChannels = new List<JsonChannel>();
                var jObj = JObject.Parse(result);
                if (jObj["ack"].Value<string>() == "success")
                {
                    // Each entry becomes a JsonChannel coded by shippingMethodCode and titled with
                    // shippingMethodCnName.
                    foreach (var each in jObj["data"]["resultList"].Value<JArray>())
                    {
                        var cnName = each.Value<string>("shippingMethodCnName");
                        var enName = each.Value<string>("shippingMethodEnName");
                        var code = each.Value<string>("shippingMethodCode");
                        jsonChannels.Add(new JsonChannel { Code = code, Title = cnName });
                    }
                    // An empty resultList yields an empty list, not an error.
                    return jsonChannels;
                }
                // Failure here throws instead of returning a result, with the message
                // errorCode:errorMsg.
                var errorMsg = jObj["errorMsg"].Value<string>();
                throw new Exception(jObj["errorCode"].Value<string>() + ":" + errorMsg);
            }
        }
    }
}
