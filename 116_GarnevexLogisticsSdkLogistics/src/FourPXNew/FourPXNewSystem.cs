/*
 * Sends orders, order lookups, label requests and product-list queries to an HTTP API whose method
 * names start with ds.xms, and exchanges an authorization code or refresh token for API tokens.
 * Each public operation builds a JSON body and passes it to Request, which signs it with the
 * DeveloperConfig key and secret and attaches the stored AccessToken. The reply is then read the
 * same way each time: error_description first, then result equal to "1", then the errors array.
 * The static CompanyInfo must be set before the submit, refresh and print calls, because they read
 * their URIs from it. GetAuthResult produces the AccessToken and RefreshToken that Request later
 * reads, and GetRefreshAuthResult renews them when a call reports IsNeedRefreshAuth.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Common.Model.ResponseData;
using Garnevex.Logistics.Sdk.Logistics.FedEx;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;
using Newtonsoft.Json.Linq;
using OrderRootData = FourPXNew.IN.tagRoot<string, string, string, string, string, FourPXNew.IN.Recipient_id<string>, FourPXNew.IN.Can_choose_shipping_method<string, string>, System.Collections.ArrayList, string, FourPXNew.IN.Shipper<string, string, string, string, string, string, string, string, string>, FourPXNew.IN.Recipient<string, string, string, string, string, string, string, string, string, string, string>, FourPXNew.IN.Service_type_code<string>>;
using RecipientIdData = FourPXNew.IN.Recipient_id<string>;
using ShippingMethodData = FourPXNew.IN.Can_choose_shipping_method<string, string>;
using ShipperData = FourPXNew.IN.Shipper<string, string, string, string, string, string, string, string, string>;
using RecipientData = FourPXNew.IN.Recipient<string, string, string, string, string, string, string, string, string, string, string>;
using ServiceTypeData = FourPXNew.IN.Service_type_code<string>;
using ParcelData = FourPXNew.IN.parcel_list_item<decimal, decimal, string, string, System.Collections.ArrayList, System.Collections.ArrayList>;
using ProductData = FourPXNew.IN.product_list_item<string, string, decimal, string, int>;
using DeclareProductData = FourPXNew.IN.declare_product_info_item<string, string, int, decimal, string, decimal, string, string, string>;
using ProductQueryData = FourPXNew.QT.tagRoot<string>;
using LabelRequestData = FourPXNew.IN_LABEL.tagRoot<string, string, string, string, string, string, string, string>;
using OrderQueryData = FourPXNew.IN_SEARCH.tagRoot<string>;

namespace Garnevex.Logistics.Sdk.Logistics.FourPXNew
{
    public static class FourPXNewSystem
    {
        /// <summary>
        /// Shared by every call in the process and never assigned here. GetSubmitData,
        /// GetRefreshData and GetPrintResult read its Service URIs and throw if it is still null,
        /// while the auth and channel methods take their URIs from a parameter instead.
        /// </summary>
        public static ILogisticsCompanyInfo CompanyInfo;

        /// <summary>
        /// Creates a remote order from data.OrderInfo and returns the chosen tracking number.
        /// Unlike the lookup and print methods, every exception, whether from the network or from
        /// parsing, is turned into a failed result rather than thrown.
        /// </summary>
        public static IResponseSubResult GetSubmitData(ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            // The API method name goes into both the signed query string and the URL, so it must
            // match what the server expects exactly.
            var method = "ds.xms.order.create";

            string channelCode = data.ChannelCode;

            // The body is built outside the try. An exception while mapping the order, such as a
            // null SenderAddress, therefore escapes this method instead of becoming a failed
            // result.
            var jsonData = GetJsonData(channelCode, data.OrderInfo, data.ConfigInfo);
            try
            {
                // 请求数据
                string responsePickupData = Request(AuthInfo, CompanyInfo.Service.SubmitUri, method, jsonData);

                // Logged before parsing, so the raw reply is kept even when it turns out not to be
                // valid JSON.
                CompanyInfoHelper.LogAsyncObjData(data, jsonData, responsePickupData);

                // 解析数据
                var json = Newtonsoft.Json.Linq.JObject.Parse(responsePickupData);
                // A non-empty error_description is treated as an auth-level error and checked
                // before result. The message is upper-cased before the search, so "token无效" in any
                // letter case also sets IsNeedRefreshAuth and tells the caller to renew the token.
                var message = json.Value<string>("error_description");
                if (!string.IsNullOrWhiteSpace(message))
                {
                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorMessages = message,
                        IsNeedRefreshAuth = message.ToUpper().IndexOf("TOKEN无效") > -1
                    };
                }

                // Only the string "1" counts as success. If result is missing, json["result"] is
                // null and the resulting exception is caught below and reported as its message.
                if (json["result"].Value<string>().Equals("1"))
                {
                    var trackingNo = string.Empty;
                    // NoType selects which of the three numbers in data becomes the tracking
                    // number. There is no default case, so a missing or unknown NoType leaves
                    // trackingNo empty while IsSuccess is still true.
                    switch (CompanyInfoConfig.TryGetValue(data.ConfigInfo, "NoType"))
                    {
                        case "4pxTrackingNo":
                            trackingNo = json["data"]["4px_tracking_no"].Value<string>();
                            break;
                        case "DsConsignmentNo":
                            trackingNo = json["data"]["ds_consignment_no"].Value<string>();
                            break;
                        case "LogisticsChannelNo":
                            trackingNo = json["data"]["logistics_channel_no"].Value<string>();
                            break;
                    }

                    // The client package number is returned as both RefreshNo and PrintNo.
                    // GetRefreshData and GetPrintResult later send that value back as the order
                    // reference.
                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                    {
                        IsSuccess = true,
                        TrackingNo = trackingNo,
                        RefreshNo = data.OrderInfo.PackageNumber,
                        PrintNo = data.OrderInfo.PackageNumber
                    };
                }
                else
                {
                    var messages = new List<string>();
                    // Each error is rendered as "code：message" with a full-width colon, and the
                    // lines are joined with CRLF below. Example: two errors, E1/"bad zip" and
                    // E2/"no phone", become "E1：bad zip\r\nE2：no phone".
                    var errors = json["errors"].Value<Newtonsoft.Json.Linq.JArray>();
                    foreach (var item in errors)
                    {
                        // An exact match on this English message appends a Chinese hint that the
                        // account must be bound on the logistics side. Any other wording, even a
                        // slight variation, gets no hint.
                        if (item["error_msg"].Value<string>().Equals("Customer code can not be empty"))
                            messages.Add(item["error_code"].Value<string>() + "：" + item["error_msg"].Value<string>() + "(需要找物流那边绑定一下帐号)");
                        else
                            messages.Add(item["error_code"].Value<string>() + "：" + item["error_msg"].Value<string>());
                    }
                    string errorMessage = string.Join("\r\n", messages);

                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorMessages = errorMessage
                    };
                }

            }
            catch (Exception ex)
            {
                // By default only the exception text is reported. The server body replaces it only
                // for a WebException that carries a response, such as an HTTP 4xx or 5xx.
                var errorMessage = ex.Message;
                var error = ex as WebException;
                if (error != null && error.Response != null)
                {
                    // The error body is read and logged here too, because the normal logging call
                    // above was skipped when the request threw.
                    using (var reader = new StreamReader(error.Response.GetResponseStream()))
                    {
                        var responsePickupData = reader.ReadToEnd();
                        CompanyInfoHelper.LogAsyncObjData(data, jsonData, responsePickupData);

                        // A body that is not JSON or lacks the field is kept whole as the error text.
                        try
                        {
                            errorMessage = Newtonsoft.Json.Linq.JObject.Parse(responsePickupData)["error_description"].Value<string>();
                        }
                        catch (Exception)
                        {
                            errorMessage = responsePickupData;
                        }
                    }
                }

                return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = errorMessage
                };
            }
        }

        /// <summary>
        /// Looks up an order by RefreshNo with ds.xms.order.get and returns its tracking number.
        /// There is no try/catch, so network errors and unexpected JSON shapes surface to the
        /// caller as exceptions.
        /// </summary>
        public static IResponseRefreshResult GetRefreshData(ILogisticsAuthInfo AuthInfo, IRequestRefreshData data)
        {
            // RefreshNo is the client package number that GetSubmitData returned as RefreshNo.
            OrderQueryData root = new OrderQueryData(data.RefreshNo);
            var method = "ds.xms.order.get";

            var jsonData = Newtonsoft.Json.JsonConvert.SerializeObject(root);

            string responsePickupData = Request(AuthInfo, CompanyInfo.Service.QueryUri, method, jsonData);

            CompanyInfoHelper.LogAsyncObjData(data, jsonData, responsePickupData);

            var json = Newtonsoft.Json.Linq.JObject.Parse(responsePickupData);
            var message = json.Value<string>("error_description");
            if (!string.IsNullOrWhiteSpace(message))
            {
                return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = message,
                    IsNeedRefreshAuth = message.ToUpper().IndexOf("TOKEN无效") > -1
                };
            }

            if (json.Value<string>("result").Equals("1"))
            {
                // Here data is expected to be a JSON string that itself holds an array, so it is
                // read as a string and parsed a second time. Only the first element's
                // consignment_info is used.
                var array = Newtonsoft.Json.Linq.JArray.Parse(json.Value<string>("data"));
                if (array != null && array.Count > 0)
                {
                    var info = array[0]["consignment_info"];
                    var trackingNo = string.Empty;
                    // A null ConfigInfo is checked before calling TryGetValue. Unlike on submit,
                    // an unknown or missing NoType falls back to logistics_channel_no through the
                    // default case.
                    var type = data.ConfigInfo == null ? null : CompanyInfoConfig.TryGetValue(data.ConfigInfo, "NoType");
                    switch (type)
                    {
                        case "4pxTrackingNo":
                            trackingNo = info["4px_tracking_no"].Value<string>();
                            break;
                        case "DsConsignmentNo":
                            trackingNo = info["ds_consignment_no"].Value<string>();
                            break;
                        case "LogisticsChannelNo":
                            trackingNo = info["logistics_channel_no"].Value<string>();
                            break;
                        default:
                            trackingNo = info["logistics_channel_no"].Value<string>();
                            break;
                    }

                    // RefreshNo and PrintNo both echo the request value, so a later print uses the
                    // same client package number.
                    return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                    {
                        RefreshNo = data.RefreshNo,
                        TrackingNo = trackingNo,
                        PrintNo = data.RefreshNo,
                        IsSuccess = true
                    };
                }
                else
                {
                    // An empty or missing array takes this branch and reports the top-level msg
                    // field.
                    return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                    {
                        ErrorMessages = json["msg"].Value<string>(),
                        IsSuccess = false,
                    };
                }
            }
            else
            {
                var messages = new List<string>();
                var errors = json["errors"].Value<Newtonsoft.Json.Linq.JArray>();
                foreach (var item in errors)
                {
                    messages.Add(item["error_code"].Value<string>() + "：" + item["error_msg"].Value<string>());
                }

                return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                {
                    ErrorMessages = string.Join(";", messages),//列表读取时按 ";" 分隔
                    IsSuccess = false
                };
            }
        }

        /// <summary>
        /// Asks for a PDF label and returns its URL. Only the first print number of the first
        /// PrintDatas entry is sent in the request.
        /// </summary>
        public static IResponsePrintResult GetPrintResult(ILogisticsAuthInfo AuthInfo, IRequestPrintData data)
        {
            // The null-conditional chain returns null for a missing list, an empty list or a null
            // PrintNos, and all of these end up in the same "not found" result below.
            var printNo = data.PrintDatas?.FirstOrDefault()?.PrintNos?.FirstOrDefault();
            if (string.IsNullOrWhiteSpace(printNo))
            {
                return new ResponsePrintResult()
                {
                    IsSuccess = false,
                    ErrorMessages = "找不到打印单号"
                };
            }
            // LabelType and LabelSize are passed through as they are, even when empty. The three
            // Y/N options default to "N" through GetValue when they are not configured.
            var type = CompanyInfoConfig.TryGetValue(data.ConfigInfos, "LabelType");
            var size = CompanyInfoConfig.TryGetValue(data.ConfigInfos, "LabelSize");
            var headot = GetValue(data.ConfigInfos, "IsPrintTime", "N");

            // The constructor arguments are positional: print number, type, the fixed format
            // "PDF", size, the three configured flags, and a fixed "Y". Reordering them would send
            // values under the wrong fields.
            var JsonData = new LabelRequestData(printNo, type, "PDF", size, headot, GetValue(data.ConfigInfos, "IsPrintPickBarcode", "N"), GetValue(data.ConfigInfos, "CreatePackageLabel", "N"), "Y");
            var jsonData = Newtonsoft.Json.JsonConvert.SerializeObject(JsonData);
            var method = "ds.xms.label.get";
            // Labels are requested from PrintUri, the same URI that GetLogisticsChannels uses for
            // its query.
            string responseLabelData = Request(AuthInfo, CompanyInfo.Service.PrintUri, method, jsonData);
            CompanyInfoHelper.LogAsyncObjData(data, jsonData, responseLabelData);
            var json = Newtonsoft.Json.Linq.JObject.Parse(responseLabelData);
            var message = json.Value<string>("error_description");
            if (!string.IsNullOrWhiteSpace(message))
            {
                return new ResponsePrintResult()
                {
                    IsSuccess = false,
                    ErrorMessages = message,
                    IsNeedRefreshAuth = message.ToUpper().IndexOf("TOKEN无效") > -1
                };
            }
            if (json["result"].Value<string>().Equals("1"))
            {
                // The returned logistics_label is used as a composite format string, and every
                // print number of the first entry is joined into its {0}. Example: a URL ending
                // "?no={0}" with PrintNos ["A1","A2"] becomes "?no=A1,A2". Any other brace in the
                // URL would make string.Format throw.
                var urlFormat = json["data"]["label_url_info"]["logistics_label"].Value<string>();

                return new ResponsePrintResult()
                {
                    IsSuccess = true,
                    Url = string.Format(urlFormat, string.Join(",", data.PrintDatas[0].PrintNos))
                };
            }
            else
            {
                var messages = new List<string>();
                var errors = json["errors"].Value<Newtonsoft.Json.Linq.JArray>();
                foreach (var item in errors)
                {
                    messages.Add(item["error_code"].Value<string>() + "：" + item["error_msg"].Value<string>());
                }

                // IsSuccess is not assigned in this branch, so the result depends on the
                // property's own initial value.
                return new ResponsePrintResult()
                {
                    ErrorMessages = string.Join(";", messages)
                };
            }
        }

        /// <summary>
        /// Sends a signed POST and returns the reply body decoded as UTF-8. The developer key and
        /// secret are chosen by whether requestUrl contains "sandbox".
        /// </summary>
        private static string Request(ILogisticsAuthInfo AuthInfo, string requestUrl, string method, string data)
        {
            RequestHeadData request = new RequestHeadData { ContentType = "application/json" };
            var accessToken = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccessToken");
            // For a blank requestUrl, Create returns null, and reading AppKey below then throws a
            // NullReferenceException.
            var developer = DeveloperConfig.Create(requestUrl);


            // The timestamp is in whole Unix seconds computed from UtcNow, so it does not depend
            // on the server's time zone.
            var timestamp = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();

            // The parameters are listed in alphabetical order. The signature is computed over this
            // exact text, so changing the order or any formatting changes the signature.
            var apiStr = $"app_key={developer.AppKey}&format=json&method={method}&timestamp={timestamp}&v=1.0";
            // The signature is MD5 over the query text with every "&" and "=" removed, then the
            // JSON body, then the secret. Example: key K, method m, timestamp 100 and body {} give
            // MD5("app_keyKformatjsonmethodmtimestamp100v1.0{}" + secret). The removal also strips
            // any "&" or "=" inside the values.
            var sign = DataConvert.StringToMD5(apiStr.Replace("&", "").Replace("=", "") + data + developer.AppSecret, Encoding.UTF8);

            // access_token is appended after sign and is not part of the signed text. A missing
            // token is sent as an empty value.
            var url = requestUrl + "?" + apiStr + "&sign=" + sign + "&access_token=" + accessToken;

            byte[] bt = RequestLogisticsInfo.HttpWebClient(url, request, data);
            return System.Text.Encoding.UTF8.GetString(bt);
        }

        /// <summary>
        ///  第2步:验证
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public static IResponseAuthResult GetAuthResult(ILogisticsAuthInfo AuthInfo, ILogisticsCompanyInfo info)
        {
            // Code is the authorization code stored in the auth config. The method stops before
            // any request is made if the code is blank.
            var code = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "Code");
            if (string.IsNullOrWhiteSpace(code))
            {
                return new ResponseAuthResult()
                {
                    IsSuccess = false,
                    ErrorMessages = "Code不存在"
                };
            }

            try
            {
                RequestHeadData request = new RequestHeadData { ContentType = "application/x-www-form-urlencoded" };
                var authUrl = info.Service.VerifyUri;
                var developer = DeveloperConfig.Create(authUrl);
                // The values are inserted without URL encoding, so characters such as "&" in a
                // code or secret would split the form fields.
                var postData = string.Format("client_id={0}&client_secret={1}&grant_type=authorization_code&code={2}&redirect_uri={3}",
                   developer.AppKey,
                   developer.AppSecret,
                   code,
                   developer.CallbackUrl);
                // The token exchange goes to VerifyUri with the same sandbox or production
                // developer keys that Request uses for that kind of URL.
                var r = RequestLogisticsInfo.HttpWebClient(authUrl, request, postData);
                var json = Newtonsoft.Json.Linq.JObject.Parse(Encoding.UTF8.GetString(r));

                // The two ConfigInfo identities, AccessToken and RefreshToken, are the keys that
                // Request and GetRefreshAuthResult later read back from AuthInfo.
                return new ResponseAuthResult()
                {
                    IsSuccess = true,
                    ResultData = new List<ConfigInfo>()
                    {
                        new ConfigInfo()
                        {
                            Identity = "AccessToken",
                            ConfigValue = json["access_token"].Value<string>()
                        },
                        new ConfigInfo()
                        {
                            Identity = "RefreshToken",
                            ConfigValue = json["refresh_token"].Value<string>()
                        }
                    }
                };
            }
            catch (System.Net.WebException ex)
            {
                // Only a WebException is caught, so a parse failure or a missing token field in a
                // successful reply propagates to the caller.
                if (ex.Response == null)
                    return new ResponseAuthResult() { IsSuccess = false, ErrorMessages = ex.Message };
                using (var reader = new StreamReader(ex.Response.GetResponseStream()))
                {
                    string responseData = reader.ReadToEnd();
                    // A non-JSON error body makes this Parse throw from inside the catch block, so
                    // that exception reaches the caller.
                    var errorMessage = Newtonsoft.Json.Linq.JObject.Parse(responseData)["error_description"].Value<string>();
                    return new ResponseAuthResult()
                    {
                        IsSuccess = false,
                        ErrorMessages = errorMessage
                    };
                }
            }
        }

        /// <summary>
        /// 第3步:刷新AccessToken
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public static IResponseRefreshAuthResult GetRefreshAuthResult(ILogisticsAuthInfo AuthInfo, ILogisticsCompanyInfo info)
        {
            // Renews the tokens with the refresh_token grant. It depends on the RefreshToken that
            // GetAuthResult, or an earlier refresh, stored under that identity.
            var refreshToken = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "RefreshToken");
            if (string.IsNullOrWhiteSpace(refreshToken))
            {
                return new Garnevex.Logistics.Sdk.Common.Model.ResponseData.ResponseRefreshAuthResult()
                {
                    IsSuccess = false,
                    ErrorMessages = "RefreshToken不存在"
                };
            }
            try
            {
                RequestHeadData request = new RequestHeadData { ContentType = "application/x-www-form-urlencoded" };
                var authUrl = info.Service.VerifyUri;
                var developer = DeveloperConfig.Create(authUrl);
                // This is the same form as the code exchange, with the grant and token field
                // swapped. The same lack of URL encoding applies.
                var postData = string.Format("client_id={0}&client_secret={1}&grant_type=refresh_token&refresh_token={2}&redirect_uri={3}",
                   developer.AppKey,
                   developer.AppSecret,
                   refreshToken,
                   developer.CallbackUrl);
                var r = RequestLogisticsInfo.HttpWebClient(authUrl, request, postData);
                var json = Newtonsoft.Json.Linq.JObject.Parse(Encoding.UTF8.GetString(r));

                // Both tokens are replaced, so the caller should store the returned RefreshToken
                // and not keep the old one.
                return new Garnevex.Logistics.Sdk.Common.Model.ResponseData.ResponseRefreshAuthResult()
                {
                    IsSuccess = true,
                    ResultData = new List<ConfigInfo>()
                    {
                        new ConfigInfo()
                        {
                            Identity = "AccessToken",
                            ConfigValue = json["access_token"].Value<string>()
                        },
                        new ConfigInfo()
                        {
                            Identity = "RefreshToken",
                            ConfigValue = json["refresh_token"].Value<string>()
                        }
                    }
                };
            }
            catch (System.Net.WebException ex)
            {
                // The error handling matches GetAuthResult: a response-less WebException gives its
                // own message, and a non-JSON error body throws from the catch.
                if (ex.Response == null)
                    return new Garnevex.Logistics.Sdk.Common.Model.ResponseData.ResponseRefreshAuthResult() { IsSuccess = false, ErrorMessages = ex.Message };
                using (var reader = new StreamReader(ex.Response.GetResponseStream()))
                {
                    string responseData = reader.ReadToEnd();
                    var errorMessage = Newtonsoft.Json.Linq.JObject.Parse(responseData)["error_description"].Value<string>();
                    return new Garnevex.Logistics.Sdk.Common.Model.ResponseData.ResponseRefreshAuthResult()
                    {
                        IsSuccess = false,
                        ErrorMessages = errorMessage
                    };
                }
            }
        }

        /// <summary>
        /// 获取传递的数据
        /// </summary>
        /// <param name="channelCode"></param>
        /// <param name="orderInfo"></param>
        /// <param name="configValues"></param>
        /// <returns></returns>
        private static string GetJsonData(string channelCode, OrderInfo orderInfo, List<ConfigInfo> configValues)
        {
            // Each raw config value is passed through as it is, so a missing key becomes whatever
            // TryGetValue returns for it. Only IsInsure and CurrencyType get defaults through
            // GetValue.
            var dutyType = CompanyInfoConfig.TryGetValue(configValues, "DutyType");
            var IsReturnOnDomestic = CompanyInfoConfig.TryGetValue(configValues, "IsReturnOnDomestic");
            var IsReturnOnOversea = CompanyInfoConfig.TryGetValue(configValues, "IsReturnOnOversea");

            var deliverType = CompanyInfoConfig.TryGetValue(configValues, "DeliverType");
            var IsInsure = GetValue(configValues, "IsInsure", "N");
            var CurrencyType = GetValue(configValues, "CurrencyType", "USD");

            // When ToCompanyName is "Y", the caller's OrderInfo is changed: the recipient contact
            // replaces CompanyName. The change is still there after this method returns.
            if (CompanyInfoConfig.TryGetValue(configValues, "ToCompanyName") == "Y")
            {
                orderInfo.CompanyName = orderInfo.Contact;
            }

            // The arguments are positional, and their order must match the generic type arguments
            // in the OrderRootData alias. The TaxId is turned into an empty string when null,
            // while IossNumber is passed as it is.
            OrderRootData root = new OrderRootData(
                    orderInfo.PackageNumber,//Client_consignno
                    "BDS",
                    dutyType,//Duty_type
                    orderInfo.TaxId ?? string.Empty,
                    orderInfo.IossNumber,
                    new RecipientIdData(channelCode),
                    new ShippingMethodData(IsReturnOnDomestic, IsReturnOnOversea),
                    new ArrayList(),
                    IsInsure,
                    new ShipperData(orderInfo.SenderAddress.Name,
                            orderInfo.SenderAddress.Phone,
                            orderInfo.SenderAddress.Tel,
                            orderInfo.SenderAddress.PostCode,
                            "CN",
                            orderInfo.SenderAddress.Province,
                            orderInfo.SenderAddress.City,
                            orderInfo.SenderAddress.StreetAddress,
                            orderInfo.SenderAddress.CompanyName),//Shipper

                    new RecipientData(orderInfo.Contact,
                            orderInfo.Phone,
                            orderInfo.Tel,
                            orderInfo.PostCode,
                            orderInfo.GetCountryCode(),
                            orderInfo.Province,
                            orderInfo.City,
                            orderInfo.Email,
                            orderInfo.Address1 + orderInfo.Address2,
                            orderInfo.DoorPlate,
                            orderInfo.CompanyName),//Recipient

                    new ServiceTypeData(deliverType)
                    );

            var totalDeclareWeight = orderInfo.TotalDeclareWeight;//订单物品的总重量
            var totalDeclarePrice = orderInfo.TotalDeclarePrice;//订单物品的总价值

            // Exactly one parcel is sent, carrying the order's total declared weight and value
            // rather than a sum of the detail lines.
            ParcelData parcel_list = new ParcelData(
                    totalDeclareWeight,
                    totalDeclarePrice,
                    CurrencyType,//Currencycode
                    orderInfo.IncludeBattery ? "Y" : "N",//BatteryFlag
                    new ArrayList(),
                    new ArrayList()
                    );
            // Each detail line adds one entry to both lists, so the two lists always have the same
            // length. A null OrderDetails throws here.
            foreach (var item in orderInfo.OrderDetails)
            {
                // The Chinese trade name is passed for both of the first two fields. The declared
                // value and quantity are copied from the detail line.
                ProductData product_list = new ProductData(
                            item.TradeNameCn,
                            item.TradeNameCn,
                            item.DeclareValue,
                            CurrencyType,
                            item.Quantity
                        );
                parcel_list.product_list.Add(product_list);

                // The declared value and currency are each passed twice, in the fourth/fifth and
                // sixth/seventh positions of the declaration entry.
                DeclareProductData declare_product_info = new DeclareProductData(item.TradeNameCn,
                        item.TradeNameEn,
                        item.Quantity,
                        item.DeclareValue,
                        CurrencyType,
                        item.DeclareValue,
                        CurrencyType,
                        item.Remark,
                        item.HsCode
                    );
                parcel_list.declare_product_info.Add(declare_product_info);
            }
            root.parcel_list.Add(parcel_list);

            var jsonData = Newtonsoft.Json.JsonConvert.SerializeObject(root);
            return jsonData;
        }

        /// <summary>
        /// Returns def when the key is missing or its value is null, empty or whitespace. Example:
        /// IsInsure set to " " yields "N".
        /// </summary>
        private static string GetValue(List<ConfigInfo> configInfos, string key, string def)
        {
            var value = CompanyInfoConfig.TryGetValue(configInfos, key);
            if (string.IsNullOrWhiteSpace(value))
            {
                value = def;
            }
            return value;
        }

        /// <summary>
        /// Fetches the product list as channel codes with their Chinese names. Every failure is
        /// thrown as an Exception rather than returned in a result object.
        /// </summary>
        public static List<JsonChannel> GetLogisticsChannels(ILogisticsAuthInfo AuthInfo, ILogisticsCompanyInfo info)
        {
            var JsonData = new ProductQueryData("1");
            var jsonData = Newtonsoft.Json.JsonConvert.SerializeObject(JsonData);
            var method = "ds.xms.logistics_product.getlist";
            // This uses info.Service.PrintUri, not the static CompanyInfo, so it can run before
            // CompanyInfo is assigned.
            string responseLabelData = Request(AuthInfo, info.Service.PrintUri, method, jsonData);
            var json = Newtonsoft.Json.Linq.JObject.Parse(responseLabelData);
            var message = json.Value<string>("error_description");
            if (!string.IsNullOrWhiteSpace(message))
            {
                throw new Exception(message);
            }
            if (json["result"].Value<string>().Equals("1"))
            {
                var items = new List<JsonChannel>();
                foreach (var item in json["data"].Value<Newtonsoft.Json.Linq.JArray>())
                {
                    var channel = new JsonChannel()
                    {
                        Code = item.Value<string>("logistics_product_code"),
                        Title = item.Value<string>("logistics_product_name_cn")
                    };
                    items.Add(channel);
                }
                return items;
            }
            else if (json["result"].Value<string>().Equals("0"))
            {
                throw new Exception(json["msg"].Value<string>() + "：" + json["errors"].Value<Newtonsoft.Json.Linq.JArray>()[0]["error_msg"].Value<string>());

            }

            throw new Exception(json["errors"].Value<string>() + "：" + json["msg"].Value<string>());
        }


        /// <summary>
        /// Holds one developer key and secret pair for sandbox and one for production. The
        /// constructor is private, so these two lazily created instances are the only ones.
        /// </summary>
        public class DeveloperConfig
        {
            static DeveloperConfig _sandbox;
            static DeveloperConfig _produce;

            public string AppKey { get; private set; }
            public string AppSecret { get; private set; }

            /// <summary>
            /// This is static, so both instances share one callback URL. It is resolved once and
            /// then cached for the life of the process.
            /// </summary>
            static string _callbackUrl;

            DeveloperConfig()
            {

            }

            /// <summary>
            /// The mode is chosen by a case-sensitive search for "sandbox" anywhere in the URL. Any
            /// other non-blank URL is treated as production.
            /// </summary>
            public static DeveloperConfig Create(string url)
            {
                if (string.IsNullOrWhiteSpace(url))
                {
                    return null;
                }
                else if (url.IndexOf("sandbox") > -1)
                {
                    return Sandbox;
                }
                return Produce;
            }

            public static DeveloperConfig Sandbox
            {
                get
                {
                    if (_sandbox == null)
                    {
                        _sandbox = new DeveloperConfig()
                        {
                            AppKey = "YOUR_SANDBOX_APP_KEY",
                            AppSecret = "YOUR_SANDBOX_APP_SECRET"
                        };
                    }
                    return _sandbox;
                }
            }

            public static DeveloperConfig Produce
            {
                get
                {
                    if (_produce == null)
                    {
                        _produce = new DeveloperConfig()
                        {
                            AppKey = "YOUR_PRODUCTION_APP_KEY",
                            AppSecret = "YOUR_PRODUCTION_APP_SECRET"
                        };
                    }
                    return _produce;
                }
            }

            public string CallbackUrl
            {
                get
                {
                    if (string.IsNullOrWhiteSpace(_callbackUrl))
                    {
                        // The FourPXCallback app setting takes priority, and the fixed URL below
                        // is used only when that setting is blank.
                        _callbackUrl = System.Configuration.ConfigurationManager.AppSettings["FourPXCallback"];
                        if (string.IsNullOrWhiteSpace(_callbackUrl))
                        {
                            _callbackUrl = "https://www.callback.example/Login/apilogin.aspx";
                        }
                    }

                    return _callbackUrl;
                }
            }
        }

    }
}
