/*
 * Adapts one carrier's HTTP API for order submission, tracking-number refresh, label printing and
 * channel listing. Every call builds headers with a Basic token from the auth config. It posts
 * through RequestLogisticsInfo.HttpWebClient to a URI from the company info resolved in the
 * constructor, then parses the JSON reply. SubMit and LogisticsForecast share GetSubmit, which
 * serializes the order with GetOrderData, while refresh and channel listing check the reply's
 * "Code" through VerifyResult. Submit, refresh and print turn exceptions into failed results
 * prefixed "服务商：", but GetLogisticsChannels lets them propagate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics
{
    /// <summary>
    /// 云途
    /// </summary>
    class YunExpress : LogisticsProviderBase
    {
        /// <summary>
        /// Resolved once per instance from the auth info's company; supplies every endpoint URI and
        /// the code stamped onto submit and refresh results.
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="logisticsAuthInfo">身份验证信息</param>
        public YunExpress(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        /// <summary>
        /// 下单接口
        /// </summary>
        /// <param name="requestSubLogisticsData"></param>
        /// <returns></returns>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // A null request is thrown to the caller instead of becoming a failed result like the
            // errors inside GetSubmit.
            if (requestSubLogisticsData == null)
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");

            return GetSubmit(requestSubLogisticsData);
        }

        public override IResponseSubResult LogisticsForecast(IRequestSubData requestSubLogisticsData)
        {
            if (requestSubLogisticsData == null)
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");

            // This null-or-empty tracking number check is the only difference from SubMit; a null
            // OrderInfo also throws here because ?. yields null.
            if (string.IsNullOrEmpty(requestSubLogisticsData.OrderInfo?.TrackingNo)) throw new RequestParamException("TrackingNoa_NullOrEmpty", "运单号不能为空!");

            return GetSubmit(requestSubLogisticsData);
        }

        private IResponseSubResult GetSubmit(IRequestSubData data)
        {
            try
            {
                var headData = new RequestHeadData()
                {
                    Version = "1.0",
                    ContentType = "application/json;charset=UTF-8",
                    AuThoriZation = GetBasicToken(LogisticsAuthInfo.AuthInfo)
                };

                // Produces a JSON array string holding a single order object.
                var requestData = GetOrderData(data.ChannelCode, data.OrderInfo, data.ConfigInfo);

                var responseData = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(_companyInfo.Service.SubmitUri, headData, requestData));

                // Logging happens before the emptiness check, so empty replies are recorded too.
                CompanyInfoHelper.LogAsyncObjData(data, requestData, responseData);

                if (string.IsNullOrWhiteSpace(responseData))
                    throw new Exception("无响应");

                // Malformed or non-object JSON throws here and ends up as a failed result in the
                // catch block.
                var val = JObject.Parse(responseData);

                if (val != null)
                {
                    // Only the first element of "Item" is inspected; if "Item" is missing or
                    // empty, item is null.
                    var items = val.Value<JArray>("Item");
                    var item = items?.FirstOrDefault();
                    //0000代表成功,失败
                    if ("0000".Equals(val.Value<string>("Code")))
                    {
                        //0下单失败，1下单成功
                        if (item.Value<int>("Success") == 1)
                        {
                            // PrintNo and UnofficialTrackingNo both come from WayBillNumber, and
                            // RefreshNo echoes the package number; RefreshLogisticsNo sends its
                            // RefreshNo as the OrderNumber query parameter.
                            return new ResponseSubResult(_companyInfo.Code, data.ChannelCode)
                            {
                                IsSuccess = true,
                                TrackingNo = item.Value<string>("TrackingNumber"),
                                PrintNo = item.Value<string>("WayBillNumber"),
                                RefreshNo = data.OrderInfo.PackageNumber,
                                UnofficialTrackingNo =
                                    item.Value<string>("WayBillNumber")
                            };
                        }
                    }
                    else
                    {
                        // A non-"0000" Code only maps to a failure carrying Remark when Success is
                        // 0; other combinations, such as Code "0000" with Success 0, fall through
                        // to the throw below.
                        if (item.Value<int>("Success") == 0)
                        {
                            return new ResponseSubResult(_companyInfo.Code, data.ChannelCode)
                            {
                                IsSuccess = false,
                                ErrorMessages = item.Value<string>("Remark")
                            };
                        }
                    }
                }

                // Reached whenever the reply's shape matches neither branch; the catch turns it
                // into "服务商：返回数据有误".
                throw new Exception("返回数据有误");
            }
            catch (Exception ex)
            {
                string result = ex.Message;

                // When the server answered with an error status, its response body replaces the
                // exception message, so the provider's own error text reaches the caller.
                if (ex is WebException webException && webException.Response != null)
                {
                    using StreamReader stream = new StreamReader(webException.Response.GetResponseStream());
                    result = stream.ReadToEnd();
                }
                return new ResponseSubResult(_companyInfo.Code, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = "服务商：" + result
                };
            }
        }

        /// <summary>
        /// 刷新物流单号
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData data)
        {
            if (data == null)
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");


            // Whitespace-only values are rejected as well as null and empty ones.
            if (string.IsNullOrWhiteSpace(data.RefreshNo))
                throw new RequestParamException("RefreshNo_NULL", "刷新单号不能为空!");

            try
            {
                //刷新单号：安修改的规则进行赋值
                string requestUrl = _companyInfo.Service.QueryUri + "?OrderNumber=" + data.RefreshNo;

                var headData = new RequestHeadData()
                {
                    Version = "1.0",
                    ContentType = "application/json;charset=UTF-8",
                    AuThoriZation = GetBasicToken(LogisticsAuthInfo.AuthInfo)
                };

                // No body is passed here; the order number travels only in the query string built
                // above.
                var responseData = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(requestUrl, headData));

                // The request object is null in the log because the URL carries the whole request.
                CompanyInfoHelper.LogAsyncObjData(null, requestUrl, responseData);

                // Yields null for a blank reply, which leads to the throw below, and throws
                // "code-message" when Code is not "0000".
                var val = VerifyResult(responseData);

                if (val != null)
                {
                    // Here "Item" is read as a single object, unlike the array returned by the
                    // submit endpoint.
                    var item = val.Value<JObject>("Item");
                    if (item != null)
                    {
                        // The same number fills both TrackingNo and PrintNo.
                        var number = item.Value<string>("TrackingNumber");

                        return new ResponseRefreshResult(_companyInfo.Code, data.ChannelCode)
                        {
                            IsSuccess = true,
                            TrackingNo = number,
                            PrintNo = number
                        };
                    }
                }

                throw new Exception("返回数据有误");

            }
            catch (Exception ex)
            {
                string result = ex.Message;

                if (ex is WebException webException && webException.Response != null)
                {
                    using StreamReader stream = new StreamReader(webException.Response.GetResponseStream());
                    result = stream.ReadToEnd();
                }
                return new ResponseRefreshResult(_companyInfo.Code, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = "服务商：" + result
                };
            }
        }
        /// <summary>
        /// 打印面单
        /// </summary>
        /// <param name="requestPrintData"></param>
        /// <returns></returns>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            // Only PrintDatas[0] is used; any further entries are ignored.
            if (requestPrintData == null || requestPrintData.PrintDatas == null || requestPrintData.PrintDatas.Count == 0)
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");

            // Serialized outside the try block, so a failure here propagates instead of becoming a
            // failed result.
            string requestData = JsonConvert.SerializeObject(requestPrintData.PrintDatas[0].PrintNos);

            try
            {
                var headData = new RequestHeadData()
                {
                    Version = "1.0",
                    ContentType = "application/json;charset=UTF-8",
                    AuThoriZation = GetBasicToken(LogisticsAuthInfo.AuthInfo)
                };

                var responseData = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(_companyInfo.Service.PrintUri, headData, requestData));

                CompanyInfoHelper.LogAsyncObjData(requestPrintData, requestData, responseData);

                if (string.IsNullOrWhiteSpace(responseData))
                    throw new Exception("无响应");

                var val = JObject.Parse(responseData);

                if (val != null)
                {
                    var items = val.Value<JArray>("Item");
                    if (items != null && items.Count > 0)
                    {
                        var sb = new StringBuilder();

                        // Overwritten on each item, so only the last item's Url can be returned.
                        string url = null;
                        foreach (var item in items)
                        {
                            var infos = item.Value<JArray>("OrderInfos");

                            url = item.Value<string>("Url");

                            if (infos != null && infos.Count > 0)
                            {
                                foreach (JObject info in infos)
                                {
                                    var code = info.Value<string>("Code");
                                    // Any order code other than "100" is recorded; for example,
                                    // order A1 with code 200 and error X appends "A1 200-X;".
                                    if (!"100".Equals(code))
                                    {
                                        sb.Append(info.Value<string>("CustomerOrderNumber") + " " + code + "-" + info.Value<string>("Error") + ";");
                                    }
                                }
                            }
                        }                   

                        // Success requires no recorded order errors and a non-blank final Url.
                        // Otherwise the result fails with the accumulated errors, which can be an
                        // empty string when only the Url is missing.
                        if (sb.Length == 0 && !string.IsNullOrWhiteSpace(url))
                        {
                            return new ResponsePrintResult()
                            {
                                IsSuccess = true,
                                Url = url
                            };
                        }
                        else
                        {
                            return new ResponsePrintResult()
                            {
                                IsSuccess = false,
                                ErrorMessages = sb.ToString()
                            };
                        }
                    }
                }

                // Reached when "Item" is absent or empty.
                throw new Exception("返回数据有误");

            }
            catch (Exception ex)
            {
                string result = ex.Message;

                if (ex is WebException webException && webException.Response != null)
                {
                    using StreamReader stream = new StreamReader(webException.Response.GetResponseStream());
                    result = stream.ReadToEnd();
                }
                return new ResponsePrintResult()
                {
                    IsSuccess = false,
                    ErrorMessages = "服务商：" + result
                };
            }
        }


        /// <summary>
        /// 获取渠道
        /// </summary>
        /// <returns></returns>
        public override List<JsonChannel> GetLogisticsChannels()
        {
            // Nothing here catches exceptions, and nothing is logged. Network, parse and
            // VerifyResult errors all reach the caller.
            var token = GetBasicToken(LogisticsAuthInfo.AuthInfo);

            var headData = new RequestHeadData
            {
                Version = "1.0",
                AuThoriZation = token,
                ContentType = "application/json;charset=UTF-8"
            };
            var responseData = Encoding.UTF8.GetString(
                RequestLogisticsInfo.HttpWebClient(_companyInfo.Service.QueryChannelUri, headData));

            var val = VerifyResult(responseData);

            if (val != null)
            {
                var channel = new List<JsonChannel>();

                // Channels are read from "Items" (plural), unlike the "Item" key used elsewhere.
                var items = val["Items"].Value<JArray>();
                if (items != null && items.Count > 0)
                {

                    foreach (JObject item in items)
                    {
                        // Each channel's Title comes from the provider's CName field.
                        channel.Add(new JsonChannel()
                        {
                            Code = item.Value<string>("Code"),
                            Title = item.Value<string>("CName")
                        });
                    }
                }
                return channel;
            }

            // A blank reply, which VerifyResult turns into null, yields an empty list rather than
            // an error.
            return new List<JsonChannel>();
        }

        /// <summary>
        /// 获取验证token
        /// </summary>
        /// <returns></returns>
        private static string GetBasicToken(List<ConfigInfo> configValues)
        {
            // Joins the two config values with "&"; for example, "u1&abc" encodes to "dTEmYWJj",
            // giving "Basic dTEmYWJj".
            var source = CompanyInfoConfig.TryGetValue(configValues, "UserName") + "&" +
                         CompanyInfoConfig.TryGetValue(configValues, "AccountToken");
            // Encoding.Default depends on the runtime and system code page, so non-ASCII
            // credentials may produce different bytes.
            var basicToken = Convert.ToBase64String(Encoding.Default.GetBytes(source));
            return "Basic " + basicToken;
        }

        private static JObject VerifyResult(string result)
        {
            // A null return means "no data"; callers then throw or return an empty list.
            if (string.IsNullOrWhiteSpace(result))
                return null;

            var val = JObject.Parse(result);
            var code = val.Value<string>("Code");
            // For example, Code "1001" with Message "X" throws "1001-X"; a missing Code also fails
            // this check.
            if (!"0000".Equals(code))
                throw new Exception(code + "-" + val.Value<string>("Message"));

            return val;
        }

        /// <summary>
        /// 获取下单数据
        /// </summary>
        /// <param name="channelCode"></param>
        /// <param name="orderInfo"></param>
        /// <param name="configValues"></param>
        /// <returns></returns>
        private string GetOrderData(string channelCode, OrderInfo orderInfo, List<ConfigInfo> configValues)
        {
            // Property names, including inferred ones such as City, become the JSON keys exactly
            // as written. Address must be non-null because Replace is called on it directly, while
            // the sender street tolerates null through ?.
            var receiver = new
            {
                CountryCode = orderInfo.GetCountryCode(),
                name = orderInfo.Contact,
                house_number = string.Empty,
                comany = orderInfo.CompanyName,
                street = orderInfo.Address.Replace("\r\n", " "),
                orderInfo.City,
                Province = orderInfo.Province,
                orderInfo.PostCode,
                phone = orderInfo.PhoneOrTel
            };

            // SenderAddress itself must be non-null. Its CompanyName is sent as both name and
            // comany.
            var sender = new
            {
                orderInfo.SenderAddress.CountryCode,
                name = orderInfo.SenderAddress.CompanyName,
                house_number = string.Empty,
                comany = orderInfo.SenderAddress.CompanyName,
                street = orderInfo.SenderAddress.StreetAddress?.Replace("\r\n", " "),
                orderInfo.SenderAddress.City,
                orderInfo.SenderAddress.Province,
                orderInfo.SenderAddress.PostCode,
                phone = orderInfo.SenderAddress.PhoneOrTel
            };

            // Weights are divided by 1000: a DeclareWeight of 1500 becomes 1.5 with a floating or
            // decimal type, but an integer type would truncate it to 1.
            var goodsArr = orderInfo.OrderDetails.Select(p =>
                new
                {
                    p.TradeNameEn,
                    p.TradeNameCn,
                    p.HsCode,
                    p.Quantity,
                    p.DeclareValue,
                    weight = p.DeclareWeight / 1000,
                    remark = p.Remark,
                    sku_url = p.LinkUrl,
                    p.SkuCode,
                    declarevalue_currencycode = "USD"
                }).ToArray();

            // Only a config value of exactly "1" gives "true"; anything else, including a missing
            // key, gives "false", and both are sent as JSON strings, not booleans.
            var isRetrun =
                (CompanyInfoConfig.TryGetValue(configValues, "IsRetrun") == "1").ToString()
                .ToLower();

            var tariffPrepay =
                (CompanyInfoConfig.TryGetValue(configValues, "TariffPrepay") == "1").ToString()
                .ToLower();

            // The item counts are fixed at 1. productcode defaults to "4" and both insurance
            // fields default to "0" when config values are blank.
            var arr = new
            {
                transport_id = orderInfo.PackageNumber,
                shipping_method = channelCode,
                trackingnumber = orderInfo.TrackingNo,
                customsno = string.Empty,
                orderInfo.TaxId,
                orderInfo.IossNumber,
                product_count = 1,
                product_type = 1,
                pieces = 1,
                amount = 1,
                weight = orderInfo.TotalDeclareWeight / 1000,
                receiver,
                sender,
                productcode = GetValue(configValues, "LogisticsTypeValue", "4"),
                is_return = isRetrun,
                is_paytaxex = tariffPrepay,
                insurance_type = GetValue(configValues, "InsureType", "0"),
                insurance_amount = GetValue(configValues, "InsureAmount", "0"),
                goods = goodsArr,
                product_currency = "QZS"
            };

            // The brackets wrap the single order object into a one-element JSON array.
            return "[" + JsonConvert.SerializeObject(arr) + "]";
        }

        /// <summary>
        /// Missing or whitespace-only config values fall back to defaultVal; for example, an
        /// InsureAmount of "  " becomes "0".
        /// </summary>
        private static string GetValue(List<ConfigInfo> configValues, string key, string defaultVal = null)
        {
            var val = CompanyInfoConfig.TryGetValue(configValues, key);
            if (string.IsNullOrWhiteSpace(val)) val = defaultVal;

            return val;
        }
    }
}
