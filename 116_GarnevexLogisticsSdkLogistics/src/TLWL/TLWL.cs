/*
 * Adapts one carrier's web API to the SDK's provider base. TLWL checks each request's arguments
 * and passes the call to the static TLWLSystem, which posts JSON through WebClient and maps the
 * JSON reply onto the SDK's result types. Every request sends the account id, and an MD5 of the id
 * followed by the password, as the Id and md5 headers. Endpoint addresses come from the static
 * CompanyInfo field, which only the TLWL constructor sets, so a TLWL instance must exist before
 * any TLWLSystem method runs. The id returned by a submit is the number GetPrintResult later sends
 * to fetch the label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.TLWL
{
    class TLWL : LogisticsProviderBase
    {


        /// <summary>
        /// Company settings resolved from the auth info; their Service addresses supply every
        /// endpoint used by TLWLSystem.
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;

        public TLWL(Properties.ILogisticsAuthInfo logisticsAuthInfo)
            : base(logisticsAuthInfo)
        {
            // Resolved from the company named in the auth info, before any request can run.
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);

            // This overwrites a shared static field, so the most recently constructed instance
            // decides the endpoints for all TLWLSystem calls, including calls made through earlier
            // instances.
            TLWLSystem.CompanyInfo = this._companyInfo;
        }

        /// <summary>
        /// 请求提交数据
        /// </summary>
        /// <param name="requestSubLogisticsData"></param>
        /// <returns></returns>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // Both the request and its OrderInfo are required because the payload builder reads
            // order fields without null checks.
            if (requestSubLogisticsData?.OrderInfo == null) { throw new RequestParamException("SubData_NULL", "请求数据不能为空!"); }
            return TLWLSystem.GetSubmitData(this.LogisticsAuthInfo, requestSubLogisticsData);
        }
        /// <summary>
        /// 获取渠道信息
        /// </summary>
        /// <returns></returns>
        public override List<JsonChannel> GetLogisticsChannels()
        {
            return TLWLSystem.GetLogisticsChannels(this.LogisticsAuthInfo);
        }

        /// <summary>
        /// 物流单号更新(正式转运单号)
        /// </summary>
        /// <param name="requestRefreshData"></param>
        /// <returns></returns>
        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
        {
            if (requestRefreshData == null) { throw new RequestParamException("SubData_NULL", "请求数据不能为空!"); }
            // The refresh number is sent as waybillNum in the query request, so a blank value is
            // rejected here before any network call.
            if (string.IsNullOrWhiteSpace(requestRefreshData.RefreshNo)) { throw new RequestParamException("RefreshNo_NULL", "刷新单号不能为空!"); }
            return TLWLSystem.GetRefreshData(this.LogisticsAuthInfo, requestRefreshData);
        }
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            if (requestPrintData == null) { throw new RequestParamException("PrintData_NULL", "请求数据不能为空!"); }
            // Only the first print number of the first entry is sent later, so an empty list is
            // rejected here. An empty PrintNos list inside that first entry is not checked here.
            if (requestPrintData.PrintDatas == null || !requestPrintData.PrintDatas.Any()) { throw new RequestParamException("PrintNo_Null", "打印单号不能为空!"); }
            return TLWLSystem.GetPrintResult(this.LogisticsAuthInfo, requestPrintData);
        }

    }

    public static class TLWLSystem
    {
        /// <summary>
        /// Read for SubmitUri, QueryChannelUri, QueryUri and PrintUri. It stays null until a TLWL
        /// has been constructed, so an earlier call cannot reach any endpoint.
        /// </summary>
        public static ILogisticsCompanyInfo CompanyInfo;
        /// <summary>
        /// 向平台发送请求数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static IResponseSubResult GetSubmitData(ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            // Counts failed attempts. The catch block retries only when the exception message
            // contains 404 and this is the first failure, so at most two requests go out. For
            // example, a first 404 sets the count to 1 and loops, and a second 404 sets it to 2
            // and returns the error.
            var now = 0;
            while (true) {
                string clientId = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountId");
                string pwdMd5 = Garnevex.Logistics.Sdk.Common.Common.DataConvert.StringToMD5(clientId + CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountPwd"), Encoding.UTF8);

                // The payload is built before the try block, so an exception here, such as a null
                // OrderDetails or SenderAddress, leaves GetSubmitData instead of becoming a failed
                // result.
                var parameter = GetSystemJsonData(data.ChannelCode, data.OrderInfo, data.ConfigInfo, clientId, pwdMd5);
                try {
                    using(WebClient client = new WebClient()) {
                        //设置Header参数
                        client.Headers["Id"] = clientId;
                        client.Headers["md5"] = pwdMd5;
                        client.Headers["Content-Type"] = "application/json";

                        // UploadData posts the UTF-8 JSON. WebClient throws a WebException for an
                        // error HTTP status, and that exception lands in the catch below.
                        string result = Encoding.UTF8.GetString(client.UploadData(CompanyInfo.Service.SubmitUri, Encoding.UTF8.GetBytes(parameter)));

                        //发送信息记录到日志信息
                        CompanyInfoHelper.LogAsyncObjData(data, parameter, result);
                        // Parsing, field access and the logging call all sit inside the try, so a
                        // malformed reply or a missing key is handled by the same catch as a
                        // network error.
                        var submitResult = JObject.Parse(result);

                        // status must equal the lowercase string success exactly. Any other value
                        // returns the top-level message as the error.
                        if(submitResult["status"].Value<String>().Equals("success")) {
                            // Both branches return, so only the first element of data decides the
                            // outcome. An empty array falls through to the failure after the loop.
                            foreach(JToken info in submitResult["data"].Value<JArray>()) {
                                // A JSON boolean true converts to the string True, which this
                                // exact-case comparison accepts. Any other text is treated as a
                                // rejection carrying that element's message.
                                if(info["success"].Value<String>().Equals("True")) {
                                    string TrackingNumber = info["waybillNum"].Value<String>();
                                    // transferNum becomes RefreshNo, the value that
                                    // RefreshLogisticsNo later sends back under the key
                                    // waybillNum.
                                    string RefreshNo = info["transferNum"].Value<String>();
                                    // The returned PrintNo is set from this id.
                                    string PrintNo = info["id"].Value<String>();
                                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode) {
                                        IsSuccess = true,
                                        TrackingNo = TrackingNumber,
                                        RefreshNo = RefreshNo,
                                        PrintNo = PrintNo
                                    };
                                } else {
                                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode) {
                                        IsSuccess = false,
                                        ErrorMessages = info["message"].Value<String>()
                                    };
                                }
                            }
                            // Reached when status is success but data is an empty array.
                            return new ResponseSubResult(data.CompanyCode, data.ChannelCode) {
                                IsSuccess = false,
                                ErrorMessages = submitResult["message"].Value<String>()
                            };
                        } else {
                            return new ResponseSubResult(data.CompanyCode, data.ChannelCode) {
                                IsSuccess = false,
                                ErrorMessages = submitResult["message"].Value<String>()
                            };
                        }
                    }

                } catch(Exception ex) {
                    now++;
                    // Only a message containing 404 is retried, and only once. Every other error
                    // returns at once with the exception message.
                    if (ex.Message.Contains("404") && now < 2)
                        continue;
                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode) {
                        IsSuccess = false,
                        ErrorMessages = ex.Message,
                    };
                }
            }
        }

        /// <summary>
        /// 响应订单数据转换,外部配置性能会降低，HS,品名可以配置
        /// </summary>
        /// <param name="orderInfo"></param>
        /// <param name="configValues"></param>
        /// <returns></returns>
        private static string GetSystemJsonData(string channelCode, OrderInfo orderInfo, List<ConfigInfo> configValues, string clientId, string pwdMd5)
        {
            var total = (double)(0);
            ArrayList arrayDetails = new ArrayList();
            // Each order detail becomes one items entry, in order. An order with no details sends
            // an empty items array.
            foreach(var orderDetail in orderInfo.OrderDetails) {
                total += (double)((orderDetail.DeclareWeight / 1000) * orderDetail.Quantity);
                var detail = new {
                    cnName = orderDetail.TradeNameCn,
                    enName = orderDetail.TradeNameEn,
                    number = orderDetail.Quantity,
                    price = orderDetail.DeclareValue,
                    hsCode = orderDetail.HsCode,
                    skuCode = orderDetail.SkuCode,
                    productLink = orderDetail.LinkUrl
                };
                arrayDetails.Add(detail);
            }
            // grossWeight is TotalDeclareWeight divided by 1000, so 1500 gives 1.5 for a
            // non-integer weight type. customerCarrier carries the channel code, and cargoType
            // comes from the request's config values. company falls back to the contact only when
            // CompanyName is null, not when it is empty.
            var data = new {
                referenceNo = orderInfo.TrackingNo,
                accountId = clientId,
                cargoType = CompanyInfoConfig.TryGetValue(configValues, "cargoType"),
                customerCarrier = channelCode,
                grossWeight = (orderInfo.TotalDeclareWeight / 1000),
                numOfPackage = 1,
                receiver = orderInfo.Contact,
                company = (orderInfo.CompanyName == null) ? orderInfo.Contact : orderInfo.CompanyName,
                address = orderInfo.Address,
                city = orderInfo.City,
                postCode = orderInfo.PostCode,
                state = orderInfo.Province,
                country = orderInfo.CountryCode,
                telephone = orderInfo.PhoneOrTel,
                phone = orderInfo.Tel,
                taxId = orderInfo.TaxId,
                senderName = orderInfo.SenderAddress.Name,
                senderCompany = orderInfo.SenderAddress.CompanyName,
                senderAddress = orderInfo.SenderAddress.StreetAddress,
                senderCity = orderInfo.SenderAddress.City,
                senderPostCode = orderInfo.SenderAddress.PostCode,
                senderState = orderInfo.SenderAddress.Province,
                senderCountry = orderInfo.SenderAddress.CountryCode,
                senderTelephone = orderInfo.SenderAddress.PhoneOrTel,
                senderPhone = orderInfo.SenderAddress.Tel,
                memo = orderInfo.OrderRemark,
                labelImageSize = "QQZS",
                items = arrayDetails
            };
            // The anonymous property names become the JSON keys the service reads, so renaming a
            // property changes the request.
            return JsonConvert.SerializeObject(data);
        }


        /// <summary>
        /// 获取此平台所有获取渠道及详细信息
        /// </summary>
        /// <returns></returns>
        public static List<JsonChannel> GetLogisticsChannels(ILogisticsAuthInfo AuthInfo)
        {
            string clientId = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountId");
            string pwdMd5 = Garnevex.Logistics.Sdk.Common.Common.DataConvert.StringToMD5(clientId + CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountPwd"), Encoding.UTF8);
            List<JsonChannel> channelList = new List<JsonChannel>();
            // There is no try block here. Network, parsing and missing-key errors reach the
            // caller, and a status other than success is raised as a plain Exception carrying the
            // service's message.
            using(WebClient client = new WebClient()) {
                //设置Header参数
                client.Headers["Id"] = clientId;
                client.Headers["md5"] = pwdMd5;

                // The channel query posts an empty body without a Content-Type header and is not
                // logged.
                string result = Encoding.UTF8.GetString(client.UploadData(CompanyInfo.Service.QueryChannelUri, Encoding.UTF8.GetBytes("")));

                var submitResult = JObject.Parse(result);

                if(submitResult["status"].Value<String>().Equals("success")) {
                    // Each element's code and name become one JsonChannel. A missing key yields a
                    // null property rather than an error.
                    foreach(JToken cell in submitResult["data"].Value<JArray>()) {
                        JsonChannel channel = new JsonChannel {
                            Code = cell.Value<string>("code"),
                            Title = cell.Value<string>("name")
                        };
                        channelList.Add(channel);
                    }
                    return channelList;
                } else {
                    throw new Exception(submitResult["message"].Value<string>());
                }
            }
        }

        /// <summary>
        /// 请求刷新物流单号
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static IResponseRefreshResult GetRefreshData(ILogisticsAuthInfo AuthInfo, IRequestRefreshData data)
        {

            string clientId = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountId");
            string pwdMd5 = Garnevex.Logistics.Sdk.Common.Common.DataConvert.StringToMD5(clientId + CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountPwd"), Encoding.UTF8);
            // The refresh number is sent under the key waybillNum, the same key the submit reply
            // uses for the tracking number.
            string parameter = Newtonsoft.Json.JsonConvert.SerializeObject(new { waybillNum = data.RefreshNo });
            try {
                using(WebClient client = new WebClient()) {
                    //设置Header参数
                    client.Headers["Id"] = clientId;
                    client.Headers["md5"] = pwdMd5;
                    client.Headers["Content-Type"] = "application/json";

                    string result = Encoding.UTF8.GetString(client.UploadData(CompanyInfo.Service.QueryUri, Encoding.UTF8.GetBytes(parameter)));
                    //发送信息记录到日志信息
                    CompanyInfoHelper.LogAsyncObjData(data, parameter, result);

                    var submitResult = JObject.Parse(result);

                    if(submitResult["status"].Value<string>().Equals("success")) {
                        // Only the first data element is read, and its waybillNum becomes the new
                        // TrackingNo. An empty array falls through, and the method then returns
                        // null rather than a failed result.
                        foreach(JToken info in submitResult["data"].Value<JArray>()) {
                            string TrackingNumber = info["waybillNum"].Value<string>();
                            return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode) {
                                IsSuccess = true,
                                TrackingNo = TrackingNumber
                            };
                        }
                        return null;
                    } else {
                        return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode) {
                            ErrorMessages = submitResult["message"].Value<string>(),
                            IsSuccess = false
                        };
                    }
                }
            } catch(Exception ex) {
                // Every exception, whether from the network, parsing or logging, becomes a failed
                // result carrying the exception message.
                return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode) {
                    ErrorMessages = ex.Message,
                    IsSuccess = false
                };
            }
        }

        public static IResponsePrintResult GetPrintResult(ILogisticsAuthInfo AuthInfo, IRequestPrintData data)
        {
            string clientId = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountId");
            string pwdMd5 = Garnevex.Logistics.Sdk.Common.Common.DataConvert.StringToMD5(clientId + CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountPwd"), Encoding.UTF8);
            // Only the first number of the first print entry is sent as id, together with the
            // paper type from the request config. This indexing runs before the try block, so an
            // empty PrintNos list throws to the caller.
            string parameter = Newtonsoft.Json.JsonConvert.SerializeObject(new {
                type = CompanyInfoConfig.TryGetValue(data.ConfigInfos, "paperType"),
                id = data.PrintDatas[0].PrintNos[0].ToString()
            });

            try {
                using(WebClient client = new WebClient()) {
                    //设置Header参数
                    client.Headers["Id"] = clientId;
                    client.Headers["md5"] = pwdMd5;
                    client.Headers["Content-Type"] = "application/json";
                    string result = Encoding.UTF8.GetString(client.UploadData(CompanyInfo.Service.PrintUri, Encoding.UTF8.GetBytes(parameter)));
                    //发送信息记录到日志信息
                    CompanyInfoHelper.LogAsyncObjData(data, parameter, result);
                    var submitResult = JObject.Parse(result);
                    // status is not checked here. data must hold a Base64 label, and a missing or
                    // non-Base64 value is caught below like any other error.
                    byte[] printData = Convert.FromBase64String(submitResult["data"].Value<String>());

                    return new ResponsePrintResult() {
                        IsSuccess = true,
                        ByteBuffer = printData
                    };
                }
            } catch(Exception) {
                // All failures share one fixed message, so no exception detail reaches the caller.
                return new ResponsePrintResult() {
                    IsSuccess = false,
                    ErrorMessages = "平台返回异常"
                };
            }
        }
    }
}
