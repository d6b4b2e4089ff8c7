/*
 * Talks to a JSON-over-HTTP carrier service: it gets an access token, builds order-creation JSON,
 * fetches tracking numbers and downloads label files. Every request body carries the configured
 * username and a fresh token from GetAuthResult, so CreateData, GetRefreshData and GetPrintResult
 * each make one token request first; tokens are not kept between calls. The token request goes to
 * VerifyUri and the others go to SubmitUri, each formatted with an action name. A reply whose ret
 * is 0 means success, and msg or err_arr carries the failure text.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Net;
using System.Text;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Logistics.EKT;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.ESB
{

    public static class ESBHelper
    {

        /// <summary>
        /// 获取令牌
        /// </summary>
        /// <param name="info"></param>
        /// <param name="_logisticsAuthInfo"></param>
        /// <returns></returns>
        public static string GetAuthResult(Common.Common.ILogisticsCompanyInfo info, ILogisticsAuthInfo _logisticsAuthInfo)
        {
            try
            {
                // A new WebClient per call; UploadData sends the body as a POST.
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "text/json; charset=utf-8";

                    // password and token hold the same value, the AccountToken config entry
                    // Base64-encoded from its UTF-8 bytes: an AccountToken of abc becomes YWJj in
                    // both fields.
                    var uAuth = new
                    {
                        username = Common.Common.CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "username"),
                        password = Convert.ToBase64String(Encoding.UTF8.GetBytes(Common.Common.CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AccountToken"))),
                        counts = "1",
                        token = Convert.ToBase64String(Encoding.UTF8.GetBytes(Common.Common.CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AccountToken"))),
                        transport_type = "getToken"
                    };

                    var jsonData = JsonConvert.SerializeObject(uAuth);

                    // VerifyUri is a format string whose {0} is filled with the action name
                    // get-Token.
                    var _result = Encoding.UTF8.GetString(
                        client.UploadData(string.Format(info.Service.VerifyUri, "get-Token"), Encoding.UTF8.GetBytes(jsonData)));
                    if (string.IsNullOrWhiteSpace(_result))
                    {
                        // An empty reply is treated as an account problem and thrown to the
                        // caller.
                        throw new Exception("账号异常,请检查账号是否有误！");
                    }

                    var datas = JObject.Parse(_result);

                    // Only a ret whose string form is 0 succeeds, and data then holds the token;
                    // any other ret throws with the carrier's msg.
                    if (datas.Value<string>("ret") == "0")
                    {
                        return datas.Value<string>("data");
                    }
                    else
                    {
                        throw new Exception(datas.Value<string>("msg"));
                    }

                }

            }
            catch (Exception)
            {
                // Every failure, including a WebException for a failed HTTP call, reaches the
                // caller unchanged.
                throw;
            }
        }

        /// <summary>
        /// 获取创建订单json数据对像
        /// </summary>
        /// <param name="requestSubLogisticsData"></param>
        /// <param name="info"></param>
        /// <param name="_logisticsAuthInfo"></param>
        /// <returns></returns>

        public static string CreateData(Common.Common.IRequestSubData requestSubLogisticsData, Common.Common.ILogisticsCompanyInfo info, ILogisticsAuthInfo _logisticsAuthInfo)
        {

            // total_weight divides the declared total by 1000, the same conversion the item
            // weights below mark as kg. whether_battery and declare_type are read through
            // GetConfig, with NOBattery and 4 passed as the third argument.
            var Order = new { order_num = requestSubLogisticsData.OrderInfo.PackageNumber, service_code = requestSubLogisticsData.ChannelCode, country_code = requestSubLogisticsData.OrderInfo.CountryCode, whether_battery = Common.Common.CompanyInfoConfig.GetConfig(requestSubLogisticsData, "IfCharged", "NOBattery"), declare_type= Common.Common.CompanyInfoConfig.GetConfig(requestSubLogisticsData, "DeclareTypes", "4"),total_weight= requestSubLogisticsData.OrderInfo.TotalDeclareWeight  / 1000 };

            var senderAddress = requestSubLogisticsData.OrderInfo.SenderAddress;

            // With no sender address, every sender field is sent as an empty string rather than
            // null.
            var senderUser = new
            {   company= senderAddress?.CompanyName ?? ""
                ,name= senderAddress?.Name ?? ""
                ,country= senderAddress?.CountryEn ?? ""
                ,province= senderAddress?.Province ?? ""
                ,city= senderAddress?.City ?? ""
                ,street= senderAddress?.AddressId ?? ""
                ,phone= senderAddress?.Phone ?? ""
                ,zip= senderAddress?.PostCode ?? ""
            };

            // Receiver fields have no fallback, so null order values serialize as JSON null.
            var recieverAddress = new
            {
                name = requestSubLogisticsData.OrderInfo.Contact
                ,
                province = requestSubLogisticsData.OrderInfo.Province
                ,
                city = requestSubLogisticsData.OrderInfo.City
                ,
                email = requestSubLogisticsData.OrderInfo.Email
                ,
                line_one = requestSubLogisticsData.OrderInfo.Address1
                ,
                line_two = requestSubLogisticsData.OrderInfo.Address2
                ,
                phone = requestSubLogisticsData.OrderInfo.Phone 
                ,
                zip = requestSubLogisticsData.OrderInfo.PostCode 
                ,
                tel = requestSubLogisticsData.OrderInfo.Tel 
            };


            // Building this body calls GetAuthResult, so creating the JSON makes a network request
            // and throws whenever the token cannot be obtained.
            var postData = new
            {
                username = Common.Common.CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "username")
                ,
                counts = "1"
                ,
                transport_type = "create"
                ,
                token = GetAuthResult(info, _logisticsAuthInfo)
                ,
                order = Order
                ,
                sender = senderUser
                ,
                receiver = recieverAddress
                ,
                invoice = new System.Collections.ArrayList(){ }
            };

            // A null OrderDetails leaves invoice as an empty array.
            if (requestSubLogisticsData.OrderInfo.OrderDetails != null)
            {
                foreach (var item in requestSubLogisticsData.OrderInfo.OrderDetails)
                {

                    // brand and model are always sent empty.
                    var productOne = new
                    {
                        quantity = item.Quantity,
                        product_name_en = item.TradeNameEn,
                        product_name_cn = item.TradeNameCn,
                        weight = item.DeclareWeight / 1000,//kg
                        declared_value = item.DeclareValue,
                        SKU = item.SkuCode,
                        brand = string.Empty,
                        model = string.Empty,
                        hs_code = item.HsCode
                    };

                    postData.invoice.Add(productOne);

                }

            }

            var jsonData = JsonConvert.SerializeObject(postData);
            return jsonData;
        }

        /// <summary>
        /// 获取刷新的数据对像
        /// </summary>
        /// <param name="data"></param>
        /// <param name="_logisticsAuthInfo"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public static IResponseRefreshResult GetRefreshData(Common.Common.IRequestRefreshData data,
            ILogisticsAuthInfo _logisticsAuthInfo, Common.Common.ILogisticsCompanyInfo info)
        {
            // Only WebException is caught here. Token errors thrown as plain exceptions, such as a
            // non-zero ret, and JSON parse errors reach the caller.
            try
            {
                using (WebClient client = new WebClient())
                {

                    client.Headers[HttpRequestHeader.ContentType] = "text/json; charset=utf-8";

                    // Asks for the label record of the order numbered RefreshNo, with getLabel as
                    // the action inside the body.
                    var uAuth = new { username = Common.Common.CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "username")
                        , counts = "1"
                        , transport_type = "getLabel"
                        , token = GetAuthResult(info, _logisticsAuthInfo)
                        , order_num = data.RefreshNo 
                    };

                    var jsonData = JsonConvert.SerializeObject(uAuth);

                    // The request goes to the rto-do action of SubmitUri.
                    var _result = Encoding.UTF8.GetString(
                        client.UploadData(string.Format(info.Service.SubmitUri, "rto-do"), Encoding.UTF8.GetBytes(jsonData)));

                    // The logged request leaves out the token.
                    CompanyInfoHelper.LogAsyncObjData(data, new { uAuth.username, uAuth.counts, uAuth.transport_type, uAuth.order_num }, _result);

                    if (!string.IsNullOrWhiteSpace(_result))
                    {

                        JObject datas = JObject.Parse(_result);

                        if (datas.Value<string>("ret") == "0")
                        {//成功
                            // The tracking number is read from the top level of the reply;
                            // RefreshNo and PrintNo both echo the requested number.
                            var trackingNumber = datas.Value<string>("TrackingNumber");

                            var refreshNoAbr = datas.Value<string>("SmallHawbcode");
                            var responseRefreshResult = new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                            {
                                RefreshNo = data.RefreshNo,
                                PrintNo = data.RefreshNo,
                                TrackingNo = trackingNumber
                            };
                            responseRefreshResult.IsSuccess = true;

                            return responseRefreshResult;

                        }
                        else
                        {
                            var Err = datas.Value<string>("msg");
                            if (string.IsNullOrWhiteSpace(Err))
                            {
                                // When msg is empty, the err_arr entries are joined with commas:
                                // ["a","b"] gives a,b.
                                Err = string.Join(",", datas.Value<JArray>("err_arr"));
                            }


                            var responseRefreshResult = new ResponseRefreshResult(data.CompanyCode, data.ChannelCode);
                            responseRefreshResult.ErrorMessages = Err;
                            responseRefreshResult.IsSuccess = false;

                            return responseRefreshResult;
                        }
                    }
                    else
                    {
                        var responseRefreshResult = new ResponseRefreshResult(data.CompanyCode, data.ChannelCode);
                        // An empty reply asks the user to fetch again later.
                        responseRefreshResult.ErrorMessages = "稍后重新获取！";
                        responseRefreshResult.IsSuccess = false;

                        return responseRefreshResult;

                    }



                }
            }
            catch (System.Net.WebException ex)
            {
                var responseRefreshResult = new ResponseRefreshResult(data.CompanyCode, data.ChannelCode);
                responseRefreshResult.ErrorMessages = ex.Message;
                responseRefreshResult.IsSuccess = false;
                return responseRefreshResult;


            }
        }

        /// <summary>
        /// 获取打印的数据对像
        /// </summary>
        /// <param name="data"></param>
        /// <param name="_logisticsAuthInfo"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public static Common.Common.IResponsePrintResult GetPrintResult(Common.Common.IRequestPrintData data,
            ILogisticsAuthInfo _logisticsAuthInfo, Common.Common.ILogisticsCompanyInfo info)
        {
            // Sends the request that GetJsonStr builds and decodes the Base64 data field into the
            // label bytes. Every failure, including a non-zero ret, is thrown to the caller.
            using (WebClient client = new WebClient())
            {
                try
                {
                    var jsonData = GetJsonStr(data, _logisticsAuthInfo, info);

                    client.Headers[HttpRequestHeader.ContentType] = "text/json; charset=utf-8";

                    var _result = Encoding.UTF8.GetString(
                     client.UploadData(string.Format(info.Service.SubmitUri, "rto-do"), Encoding.UTF8.GetBytes(jsonData)));

                    // The request JSON is parsed again so the token can be removed before logging.
                    var logData = JObject.Parse(jsonData);
                    logData.Remove("token");
                    CompanyInfoHelper.LogAsyncObjData(data, logData.ToString(Formatting.None), _result);

                    JObject datas = JObject.Parse(_result);

                    if (datas.Value<string>("ret") == "0")
                    {//成功

                        var base64Str = datas.Value<string>("data");

                        // FromBase64String throws for invalid text or a missing data field, and
                        // that exception reaches the caller.
                        var responsePrintResult = new ResponsePrintResult()
                        {
                            IsSuccess = true,
                            ByteBuffer = Convert.FromBase64String(base64Str)
                        };
                        return responsePrintResult;
                    }
                    else
                    {
                        var Err = datas.Value<string>("msg");
                        if (string.IsNullOrWhiteSpace(Err))
                        {
                            Err = string.Join(",", datas.Value<JArray>("err_arr"));
                        }

                        // The carrier's message, or its joined err_arr, becomes the exception
                        // text.
                        throw new Exception(Err);
                    }



                }
                catch
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// With exactly one print entry, only its first number is sent, as a single getLabel
        /// order_num string: one entry with numbers [A, B] sends only A. Otherwise batchGetLabel
        /// carries every number from every entry, so entries [A] and [B, C] give order_num
        /// ["A","B","C"].
        /// </summary>
        private static string GetJsonStr(Common.Common.IRequestPrintData data,
            ILogisticsAuthInfo _logisticsAuthInfo, Common.Common.ILogisticsCompanyInfo info)
        {
            // Zero entries skip this branch and send the batch form with an empty order_num array.
            if (data.PrintDatas.Count == 1)
            {
                var uAuth = new
                {
                    username = Common.Common.CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "username"),
                    counts = "1",
                    transport_type = "getLabel",
                    token = GetAuthResult(info, _logisticsAuthInfo),
                    order_num = data.PrintDatas.FirstOrDefault().PrintNos.FirstOrDefault()
                };

                return JsonConvert.SerializeObject(uAuth);
            }

            var jsons = new
            {
                username = Common.Common.CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "username"),
                counts = "1",
                transport_type = "batchGetLabel",
                token = GetAuthResult(info, _logisticsAuthInfo),
                order_num = new System.Collections.ArrayList()
            };

            data.PrintDatas.ForEach(t =>
            {

                // Each number in the entry's PrintNos is added on its own, so order_num serializes
                // as a flat array.
                jsons.order_num.AddRange(t.PrintNos);

            });

            return JsonConvert.SerializeObject(jsons);
        }
    }
}
