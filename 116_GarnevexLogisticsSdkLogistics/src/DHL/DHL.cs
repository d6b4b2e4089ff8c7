/*
 * Connects the SDK to DHL for authorization, order submission and label reprinting. Auth gets a
 * token through DHLSystem and returns it with the account entries, and RefreshAuth simply runs
 * Auth again. SubMit and Print build their JSON through DHLSystem, post it to an endpoint chosen
 * by Sandbox, log the exchange, and read the "bd" body, where a responseStatus code of "200" means
 * success. DHL reports failures inside an HTTP 200 body, so any other code becomes a failed
 * result, flagged for re-authorization when the body carries a token error. Missing input throws
 * RequestParamException, while errors during a request become failed results holding the exception
 * message.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Model.ResponseData;
using Garnevex.Logistics.Sdk.Properties;
using Garnevex.Logistics.Sdk.Model;

namespace Garnevex.Logistics.Sdk.Logistics.DHL
{
    /// <summary>
    /// DHL物流实现类
    /// </summary>
    internal class DHL : LogisticsProviderBase
    {
        /// <summary>
        /// 初始化DHL物流接口
        /// </summary>
        /// <param name="logisticsAuthInfo"></param>
        public DHL(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {

        }

        /// <summary>
        /// 认证信息
        /// </summary>
        /// <returns></returns>
        public override IResponseAuthResult Auth()
        {
            // Missing account data throws instead of returning a failed result; the null check on
            // LogisticsAuthInfo runs first so AuthInfo is not read on a null object.
            if (LogisticsAuthInfo == null || !LogisticsAuthInfo.AuthInfo.Any())
            {
                throw new RequestParamException("AuthData_NULL", "授权账号不能为空,请填写授权账号重新授权!");
            }
            try
            {
                // The token comes from the sandbox or the live service, depending on Sandbox; any
                // failure here lands in the catch below.
                var token = DHLSystem.GetToken(LogisticsAuthInfo, Sandbox(CompanyInfo));
                // Each account entry is copied into a new ConfigInfo in a new list, and the token
                // is added under the identity "Token" so it travels with the account values.
                List<ConfigInfo> datas =
                    LogisticsAuthInfo.AuthInfo.Select(p => new ConfigInfo { ConfigValue = p.ConfigValue, Identity = p.Identity }).ToList();
                datas.Add(new ConfigInfo { ConfigValue = token, Identity = "Token" });
                return new ResponseAuthResult { IsSuccess = true, ResultData = datas };
            }
            catch (Exception ex)
            {
                // A failed token request is reported through ErrorMessages, so Auth only throws
                // for the missing-data case above.
                return new ResponseAuthResult { IsSuccess = false, ErrorMessages = ex.Message };
            }
        }

        /// <summary>
        /// DHL刷新授权认证信息
        /// </summary>
        /// <returns></returns>
        public override IResponseRefreshAuthResult RefreshAuth()
        {
            // Success and the error text follow the Auth outcome; ResultData carries whatever the
            // Auth result holds.
            var authRes = Auth();
            return new ResponseRefreshAuthResult()
            {
                IsSuccess = authRes.IsSuccess,
                ErrorMessages = authRes.ErrorMessages,
                ResultData = authRes.ResultData
            };
        }

        /// <summary>
        /// 订单物流下单
        /// </summary>
        /// <param name="requestSubLogisticsData">请求物流对象</param>
        /// <returns></returns>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // The null-conditional treats a null request and a null OrderInfo the same way, and
            // both throw before any network call.
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }
            IRequestSubData subResult = requestSubLogisticsData;

            string requestSubJson;
            try
            {
                // DHLSystem builds the request body from the account info, channel code, order and
                // channel config.
                requestSubJson = DHLSystem.GetSystemJsonData(LogisticsAuthInfo, subResult.ChannelCode,
                    subResult.OrderInfo, subResult.ConfigInfo);

                var headData = new RequestHeadData { ContentType = "application/json" };
                var url = Sandbox(CompanyInfo).SubmitUri;
                var result = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(url, headData, requestSubJson));
                // The exchange is logged before parsing, so a response that cannot be parsed is
                // still recorded.
                CompanyInfoHelper.LogAsyncObjData(subResult, requestSubJson, result);
                // If labelResponse or bd is missing, the lookup throws and the catch turns it into
                // a failed result.
                var results = JObject.Parse(result)
                    .Value<JObject>("labelResponse").Value<JObject>("bd");
                var code = results.Value<JObject>("responseStatus")
                    .Value<string>("code");
                if (code == "200")
                {
                    // Only the first label is read. When deliveryConfirmationNo is blank the
                    // shipmentID is used instead, so with "" and "X1" both TrackingNo and PrintNo
                    // become "X1".
                    var trackingNo = results["labels"][0]
                        .Value<string>("deliveryConfirmationNo");
                    var refreshNo = results["labels"][0]
                        .Value<string>("shipmentID");
                    if (string.IsNullOrWhiteSpace(trackingNo))
                    {
                        trackingNo = refreshNo;
                    }
                    return new ResponseSubResult(subResult.CompanyCode, subResult.ChannelCode)
                    {
                        IsSuccess = true,
                        TrackingNo = trackingNo,
                        PrintNo = refreshNo
                    };
                }
                else
                {
                    //DHL验证失败也返回HTTP状态码是200，特殊处理
                    bool needRefreshAuth = result.Contains("Invalid access token.");
                    // The message joins the status message, the first top-level messageDetail and
                    // every label-level messageDetail. For example "M", "A" and labels "B","C"
                    // give "M;A;B;C". With no label details the ?? supplies an empty list, giving
                    // "M;A;".
                    var errormessage = results.Value<JObject>("responseStatus")
                         .Value<string>("message") + ";"
                         + results.Value<JObject>("responseStatus").Value<JArray>("messageDetails")?.FirstOrDefault().Value<string>("messageDetail")
                         + ";" + string.Join(";", results["labels"]?[0]["responseStatus"]?["messageDetails"]?.Value<JArray>().Select(p => p.Value<string>("messageDetail")) ?? new string[] { });
                    // IsNeedRefreshAuth is true only when the raw body contains the English
                    // invalid-token phrase.
                    return new ResponseSubResult(subResult.CompanyCode, subResult.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorMessages = errormessage,
                        IsNeedRefreshAuth = needRefreshAuth
                    };
                }
            }
            catch (Exception ex)
            {
                // The codes come from the request, so even an exception result names its company
                // and channel.
                return new ResponseSubResult(subResult.CompanyCode, subResult.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = ex.Message,
                };
            }
        }

        /// <summary>
        /// 打印物流面单
        /// </summary>
        /// <param name="requestPrintData">请求打印实体类</param>
        /// <returns></returns>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            if (requestPrintData == null)
            {
                throw new RequestParamException("PrintData_NULL", "请求数据不能为空!");
            }
            // A separate error code tells an empty list of print numbers apart from a null
            // request.
            if (requestPrintData.PrintDatas == null || !requestPrintData.PrintDatas.Any())
            {
                throw new RequestParamException("PrintNo_Null", "打印单号不能为空!");
            }
            IRequestPrintData printData = requestPrintData;

            string printResult;
            try
            {
                // All print numbers are flattened and de-duplicated, so [["A","B"],["B"]] becomes
                // ["A","B"].
                var printno =
                    printData
                    .PrintDatas?.SelectMany(p => p.PrintNos)
                    .Distinct()
                    .ToList();
                string requestPrintJson = DHLSystem.GetPrintJsoData(LogisticsAuthInfo, printno);

                var headData = new RequestHeadData { ContentType = "application/json" };
                var url = Sandbox(CompanyInfo).PrintUri;
                printResult =
                    Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(url, headData, requestPrintJson));
                CompanyInfoHelper.LogAsyncObjData(printData, requestPrintJson, printResult);
                // Reprint replies wrap the same bd/responseStatus layout in labelReprintResponse.
                var results = JObject.Parse(printResult)
                    .Value<JObject>("labelReprintResponse").Value<JObject>("bd");
                var code = results.Value<JObject>("responseStatus").Value<string>("code");
                if (code == "200")
                {
                    var shipmentItems = results["shipmentItems"];
                    // Only the first shipment item's Base64 content is decoded; content that is
                    // not valid Base64 throws and is reported by the catch.
                    var encodestr = shipmentItems.Value<JArray>()[0].Value<string>("content");
                    var byteBuffer = Convert.FromBase64String(encodestr);
                    // An empty content string decodes to a zero-length array, which is reported as
                    // a missing PDF stream.
                    if (byteBuffer == null || byteBuffer.Length == 0)
                    {
                        return new ResponsePrintResult
                        {
                            IsSuccess = false,
                            ErrorMessages = "返回pdf文件流为空！请联系客服"
                        };
                    }
                    return new ResponsePrintResult
                    {
                        IsSuccess = true,
                        ByteBuffer = byteBuffer
                    };
                }
                else
                {
                    //DHL验证失败也返回HTTP状态码是200，特殊处理
                    bool needRefreshAuth = printResult.Contains("令牌验证失败");
                    // Here messageDetails is read as a single string value and joined to the
                    // status message with ";".
                    var errormessage = results.Value<JObject>("responseStatus").Value<string>("message") + ";" + results.Value<JObject>("responseStatus").Value<string>("messageDetails");
                    // This refresh flag depends on a Chinese token-validation failure text, not on
                    // the English phrase SubMit checks for.
                    return new ResponsePrintResult
                    {
                        IsSuccess = false,
                        ErrorMessages = errormessage,
                        IsNeedRefreshAuth = needRefreshAuth
                    };
                }
            }
            catch (Exception ex)
            {
                return new ResponsePrintResult
                {
                    IsSuccess = false,
                    ErrorMessages = ex.Message
                };
            }
        }

        /// <summary>
        /// The sandbox service is used only when the IsDebug app setting is exactly "true". A
        /// missing setting or any other value, such as "True", selects the live service.
        /// </summary>
        private static JsonCompanyService Sandbox(ILogisticsCompanyInfo CompanyInfo)
        {
            if (ConfigurationManager.AppSettings["IsDebug"] == "true")
            {
                return CompanyInfo.Service.CreateBySandbox();
            }
            return CompanyInfo.Service;
        }
    }
}
