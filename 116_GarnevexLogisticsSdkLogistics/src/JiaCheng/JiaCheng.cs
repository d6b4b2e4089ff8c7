/*
 * Connects the SDK to a carrier web API that has a single notify endpoint. Each call is an HTTP
 * GET: the service query parameter picks the operation, and data_body carries the URL-escaped
 * Base64 of UTF-8 JSON. JiaCheng implements submitting an order, returning a label URL, refreshing
 * a tracking number, listing channels and authorizing an account. JiaChenegHelper builds the order
 * JSON, the endpoint template and the login call. Authorization feeds later calls: the
 * AccountToken and AccountId values it returns are what CreateData reads to fill each order's
 * token and customer id.
 */
using System; 
using System.Collections;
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
using System.Collections.Generic;

namespace Garnevex.Logistics.Sdk.Logistics.JiaCheng
{
    /// <summary>
    /// Carrier provider that converts SDK requests into calls on the notify endpoint and maps the
    /// carrier's JSON replies onto SDK result objects.
    /// </summary>
    internal class JiaCheng : LogisticsProviderBase
    {
        readonly ILogisticsCompanyInfo _companyInfo;
        private readonly ILogisticsAuthInfo _logisticsAuthInfo;

        /// <summary>
        /// Looks up the company info once, keyed by the auth info's company. Its Service.ApiUri is
        /// the base address for every request this instance sends.
        /// </summary>
        public JiaCheng(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _logisticsAuthInfo = logisticsAuthInfo;
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            try
            {
                var str = string.Empty;
                // The order JSON is built from the order itself plus the account credentials
                // stored in the auth info.
                var sendData = JiaChenegHelper.CreateData(requestSubLogisticsData, _logisticsAuthInfo);
                using (var webClient = new WebClient())
                {
                    // Base64 output can contain '+', '/' and '=', so it is URL-escaped before
                    // going into data_body. The call is a blocking GET, and the reply is decoded
                    // as UTF-8.
                    str = Encoding.UTF8.GetString(webClient.DownloadData(string.Format(JiaChenegHelper.GetSubmitUri(_companyInfo.Service.ApiUri), "orders", Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes(sendData))))));
                    CompanyInfoHelper.LogAsyncObjData(requestSubLogisticsData, sendData, str);
                    // A non-blank top-level "error" ends the call as a failure before the data
                    // array is read.
                    var reply = JObject.Parse(str);
                    var error = reply.Value<string>("error");
                    if (!string.IsNullOrWhiteSpace(error)) 
                        return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                        {
                            ErrorMessages = error, 
                            IsSuccess = false
                        }; 
                    var jArray = reply["data"] as JArray;
                    // Success needs exactly three entries in "data", with the third entry's
                    // resultcode other than "failure". Any other shape, such as two entries, falls
                    // through to the error path below. If "data" is absent, the resulting
                    // exception is caught and returned as a failed result.
                    if (jArray.Count == 3 && jArray[2].Value<string>("resultcode") != "failure")
                    {
                        // The tracking number is the transfernumber of the first object in the
                        // first entry's Label array.
                        var trackingNo = jArray[0]["Label"].Value<JArray>()[0].Value<string>("transfernumber"); 
                        // The waybill URL is stored as PrintNo, and Print later hands it back as
                        // the label URL.
                        var waybillUrl = jArray[1].Value<string>("jcexwaybillurl"); 
                        return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                        {
                            TrackingNo = trackingNo, 
                            IsSuccess = true, 
                            PrintNo = waybillUrl
                        }; 
                    }
                    // The first entry's "outputs" is the preferred error text, and a contact hint
                    // is appended when the carrier reports an unknown service provider.
                    var errorMessage = jArray[0].Value<string>("outputs")?.Replace("无此服务商", "无此服务商,请联系佳成国际!");
                    // An empty value, or the literal text "null", falls back to the third entry's
                    // "msg".
                    if (string.IsNullOrWhiteSpace(errorMessage) || errorMessage == "null")
                    {
                        errorMessage = jArray[2].Value<string>("msg");
                    }
                    return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                    {
                        ErrorMessages = errorMessage, 
                        IsSuccess = false
                    }; 
                }
            }
            catch (Exception ex)
            {
                // Every exception, including network failures and JSON parsing errors, becomes a
                // failed result carrying only the exception message.
                return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                {
                    ErrorMessages = ex.Message, 
                    IsSuccess = false
                };
            }
        }
        /// <summary>
        /// Makes no network call and always reports success. It returns the first PrintNo of the
        /// first print item, which is the waybill URL saved at submit time. An empty PrintDatas or
        /// PrintNos list throws.
        /// </summary>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            var result = new ResponsePrintResult();
            result.IsSuccess = true;
            result.Url = requestPrintData.PrintDatas[0].PrintNos[0]; 
            return result; 
        }
        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
        {
            var trackingNo = "";
            var jObject = new JObject();
            // A null request or a blank RefreshNo is rejected before any network call is made.
            if (string.IsNullOrWhiteSpace(requestRefreshData?.RefreshNo))
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }
            if (string.IsNullOrWhiteSpace(requestRefreshData.RefreshNo))
            {
                throw new RequestParamException("RefreshNo_NULL", "刷新单号不能为空!");
            }
            try
            {
                string str = string.Empty;
                using (WebClient webClient = new WebClient())
                {
                    // Tracking requests use the helper's static Token, not the account token saved
                    // by Auth. isdisplaydetail asks for the displaydetail array that is read
                    // below.
                    var trackRequest = new
                    {
                        token = JiaChenegHelper.Token,
                        waybillnumber = requestRefreshData.RefreshNo,
                        isdisplaydetail = "true"
                    };
                    // The JSON is encoded the same way as in SubMit. The Base64 form is also what
                    // gets logged.
                    var base64String = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(trackRequest)));
                    str = Encoding.UTF8.GetString(webClient.DownloadData(string.Format(JiaChenegHelper.GetSubmitUri(_companyInfo.Service.ApiUri), "track", Uri.EscapeDataString(base64String))));
                    CompanyInfoHelper.LogAsyncObjData(requestRefreshData, base64String, str);
                    jObject = JObject.Parse(str);
                    if (!string.IsNullOrWhiteSpace(jObject.Value<string>("error")))
                    {
                        return new ResponseRefreshResult(_companyInfo.Code, requestRefreshData.ChannelCode)
                        {
                            IsSuccess = false,
                            ErrorMessages = jObject.Value<string>("error")
                        };
                    }
                    // The first displaydetail entry's transfernumber becomes the tracking, print
                    // and refresh number alike.
                    trackingNo = jObject["displaydetail"].Value<JArray>()[0].Value<string>("transfernumber");
                    return new ResponseRefreshResult(_companyInfo.Code, requestRefreshData.ChannelCode)
                    {
                        IsSuccess = true,
                        TrackingNo = trackingNo,
                        PrintNo = trackingNo,
                        RefreshNo = trackingNo
                    };
                }
            }
            catch (WebException ex)
            {
                // Only WebException is turned into a failed result. Parsing or missing-field
                // errors propagate to the caller.
                return new ResponseRefreshResult(_companyInfo.Code, requestRefreshData.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = ex.Message
                };
            }
        }
        /// <summary>
        /// Calls the "products" service with an empty data_body. There is no catch, so network and
        /// parse errors reach the caller.
        /// </summary>
        public override List<JsonChannel> GetLogisticsChannels()
        {
            var list = new List<JsonChannel>();
            using (var webClient = new WebClient())
            {
                // Each element of the "products" array gives one channel: productname becomes
                // Title and productid becomes Code.
                foreach (JToken t in JObject.Parse(Encoding.UTF8.GetString(webClient.DownloadData(string.Format(JiaChenegHelper.GetSubmitUri(_companyInfo.Service.ApiUri), "products", "")))) ["products"] as JArray)
                {
                    list.Add(new JsonChannel
                    {
                        Title = t["productname"].Value<string>(), 
                        Code = t["productid"].Value<string>()
                    });
                }
            }
            return list; 
        }
        public override IResponseAuthResult Auth()
        {
            // LogisticsAuthInfo comes from the base class and must hold at least one auth entry.
            // Otherwise a parameter exception is thrown instead of a failed result.
            if (LogisticsAuthInfo == null || !LogisticsAuthInfo.AuthInfo.Any())
            {
                throw new RequestParamException("AuthData_NULL", "授权账号不能为空,请填写授权账号重新授权!");
            }
            return JiaChenegHelper.GetAuthResult(_logisticsAuthInfo, _companyInfo);
        }
    }

    /// <summary>
    /// Static helpers shared by the provider for building payloads, the endpoint template and the
    /// login call.
    /// </summary>
    public static class JiaChenegHelper
    {
        public static ILogisticsCompanyInfo CompanyInfo;

        /// <summary>
        /// Serializes a single order into the carrier's request shape. A Data object holds the
        /// account fields and a packages list containing exactly one package. Config values that
        /// are missing are passed through unchanged from TryGetValue.
        /// </summary>
        public static string CreateData(IRequestSubData order, ILogisticsAuthInfo info)
        {
            var json = new
            {
                Data = new
                {
                    source = "交易助手",
                    filltype = CompanyInfoConfig.TryGetValue(order.ConfigInfo, "WaybillFillingType"),
                    token = CompanyInfoConfig.TryGetValue(info.AuthInfo, "AccountToken"),
                    custid = CompanyInfoConfig.TryGetValue(info.AuthInfo, "AccountId"),
                    packages = new ArrayList()
                }
            };
            // Fields the carrier accepts but this SDK does not fill are sent as empty strings or
            // zero, so the JSON always has the full set of keys.
            var package = new
            {
                senddate = "",
                odd = "",
                outermarks = "",
                exttrackingnumber = "",
                orderid = order.OrderInfo.PackageNumber,
                remark = "",
                productid = order.ChannelCode,
                impproductid = order.CompanyCode,
                signtype = "",
                preferremark = "",
                guaranteevalue = "",
                guaranteevalueamount = 0,
                insewhere = "",
                cargotype = "",
                cargodesc = "",
                doruid = "",
                destinationcode = "",
                custoano = "",
                insuranceValue = "",
                lvehiclenumber = "",
                finaldestinationname = "",
                settleaccountid = "",
                gtotalvalue = "",
                widthunit = "",
                heightunit = "",
                advalorem = "",
                itotalvalue = "",
                senderinformation = new ArrayList(),
                recipientinformation = new ArrayList(),
                invoiceinformation = new ArrayList(),
                weightinformation = new ArrayList(),
                detailpackage = new ArrayList(),
                attachmentinformation = new ArrayList()
            };
            package.senderinformation.Add(new
            {
                sendername = order.OrderInfo.SenderAddress.Name,
                sendercompany = "",
                sendercountrycode = "",
                senderphone = order.OrderInfo.SenderAddress.Phone,
                senderaddresscode = order.OrderInfo.SenderAddress.CountryCode,
                sendercity = order.OrderInfo.SenderAddress.City,
                sendercounty = order.OrderInfo.SenderAddress.County,
                senderpostcode = order.OrderInfo.SenderAddress.PostCode,
                senderaddress = order.OrderInfo.SenderAddress.FullAddress,
                sendertaxnumber = "",
                sendermobile = "",
                senderemail = "",
                senderfax = "",
                senderiossnumber = order.OrderInfo.IossNumber,
            });
            package.recipientinformation.Add(new
            {
                recipientname = order.OrderInfo.Contact,
                recipientphone = order.OrderInfo.Phone,
                recipientcountrycode = order.OrderInfo.CountryCode,
                recipientpostcode = order.OrderInfo.PostCode,
                recipientcity = order.OrderInfo.City,
                recipientprovince = order.OrderInfo.Province,
                recipientcounty = "",
                recipienttaxnumber = "",
                recipientaddress = order.OrderInfo.Address.Replace("\r\n", " "),
                recipientcompany = order.OrderInfo.CompanyName,
                recipientmobile = "",
                recipientemail = order.OrderInfo.Email,
            });
            // Each order detail adds one invoice line. Its declared value is used as both the unit
            // and the invoice value, in USD, and a blank HS code is sent as "".
            foreach (var detail in order.OrderInfo.OrderDetails)
            {
                package.invoiceinformation.Add(new
                {
                    invoicechname = detail.TradeNameCn,
                    invoiceenname = detail.TradeNameEn,
                    hs_code = string.IsNullOrWhiteSpace(detail.HsCode) ? "" : detail.HsCode,
                    pieces = detail.Quantity,
                    unitvalue = detail.DeclareValue,
                    invoicevalue = detail.DeclareValue,
                    invoicecurrency = "USD",
                    goods_category = "",
                    invoicecatecode = "",
                    invoicecategory = "",
                    firstmarks = ""
                });
            }
            // Weight information is sent once per order. The total declared weight is divided by
            // 1000, and the weighing type and goods category come from the channel config.
            var weightInformation = new
            {
                weighttype = CompanyInfoConfig.TryGetValue(order.ConfigInfo, "HardWay"),
                weighttimes = 1,
                goodscategory = CompanyInfoConfig.TryGetValue(order.ConfigInfo, "GoodsCategorys"),
                approxweight = order.OrderInfo.TotalDeclareWeight / 1000
            };
            package.weightinformation.Add(weightInformation);
            // A missing or non-numeric dimension leaves 0 after TryParse, which also makes the
            // computed volume 0.
            decimal.TryParse(CompanyInfoConfig.TryGetValue(order.ConfigInfo, "Length"), out decimal length);
            decimal.TryParse(CompanyInfoConfig.TryGetValue(order.ConfigInfo, "Width"), out decimal width);
            decimal.TryParse(CompanyInfoConfig.TryGetValue(order.ConfigInfo, "Height"), out decimal height);
            // Volume is the product of the three dimensions. For example, length 30, width 20 and
            // height 10 give a packagevolume of 6000.
            var detailpackage = new
            {
                packageweight = order.OrderInfo.TotalDeclareWeight / 1000,
                number = 0,
                packagelength = length,
                packagewidth = width,
                packageheight = height,
                packagevolume = length * width * height,
                quantity = 0,
                item = new ArrayList()
            };
            // Each order detail also adds one package item. Its weight is the detail's declared
            // weight divided by 1000.
            foreach(var detail in order.OrderInfo.OrderDetails)
            {
                detailpackage.item.Add(new
                {
                    describeName = detail.TradeNameEn,
                    name = string.IsNullOrWhiteSpace(detail.HsCode) ? "" : detail.HsCode,
                    piece = detail.Quantity,
                    unitprice = detail.DeclareValue,
                    unitweight = detail.DeclareWeight / 1000,
                    totalamt = detail.DeclareValue,
                    currencyType = "USD"
                });
            }
            package.detailpackage.Add(detailpackage);

            // The package is added only after all of its nested lists are filled, and then the
            // whole object is serialized.
            json.Data.packages.Add(package);
            return JsonConvert.SerializeObject(json);
        }

        /// <summary>
        /// Produces a format string: {0} takes the service name (orders, track, products or login)
        /// and {1} takes the escaped data_body.
        /// </summary>
        public static string GetSubmitUri(string apiUri)
        {
            return apiUri + "/JcexJson/api/notify/sendmsg?service={0}&data_body={1}";
        }

        /// <summary>
        /// Logs in with the account's id and password through the "login" service. On success it
        /// returns the config entries that CreateData later reads.
        /// </summary>
        public static IResponseAuthResult GetAuthResult(ILogisticsAuthInfo info, ILogisticsCompanyInfo companyInfo)
        {
            // This template is only passed to the log call as the request entry; the actual
            // request goes through GetSubmitUri.
            var url = "{0}/selectAuth.htm?username={1}&password={2}";
            try
            {
                using (var webClient = new WebClient())
                {
                    var str = Encoding.UTF8.GetString(webClient.DownloadData(string.Format(JiaChenegHelper.GetSubmitUri(companyInfo.Service.ApiUri), "login", Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes(JiaChenegHelper.GetLogin(info)))))));
                    CompanyInfoHelper.LogAsyncObjData(info, url, str);
                    if (!string.IsNullOrWhiteSpace(str))
                    {
                        var jObject = JObject.Parse(str);
                        // Success is signalled by the "error" field matching this exact literal.
                        // Any other value is treated as a failure message.
                        if (jObject["error"].Value<string>() == "succcess")
                        {
                            // The returned customerid is saved as AccountToken, which CreateData
                            // sends as the order token. AccountId and AccountPwd are echoed back
                            // from the auth info.
                            var customerId = jObject["customerid"].Value<string>();
                            return new ResponseAuthResult
                            {
                                IsSuccess = true,
                                ResultData = new List<ConfigInfo> { new ConfigInfo { Identity = "AccountToken", ConfigValue = customerId },
                                new ConfigInfo
                                {
                                    Identity = "AccountId",
                                    ConfigValue = CompanyInfoConfig.TryGetValue(info.AuthInfo, "AccountId")
                                }, new ConfigInfo
                                {
                                    Identity = "AccountPwd",
                                    ConfigValue = CompanyInfoConfig.TryGetValue(info.AuthInfo, "AccountPwd")
                                } }
                            };
                        }
                        // Known login-failure text is replaced with a localized message, and any
                        // other text is passed through as is.
                        return new ResponseAuthResult
                        {
                            IsSuccess = false,
                            ErrorMessages = jObject["error"].Value<string>().Replace("Login failed validation", "账号验证失败,请重新输入!")
                        };
                    }
                    // An empty response body is reported as wrong credentials.
                    return new ResponseAuthResult
                    {
                        IsSuccess = false,
                        ErrorMessages = "账号密码有误,请重新填写授权!"
                    };
                }
            }
            catch (Exception ex)
            {
                return new ResponseAuthResult
                {
                    IsSuccess = false,
                    ErrorMessages = ex.Message
                };
            }
        }

        /// <summary>
        /// Builds the login JSON from the stored AccountId and AccountPwd config values.
        /// </summary>
        private static string GetLogin(ILogisticsAuthInfo info)
        {
            return JsonConvert.SerializeObject(new
            {
                username = CompanyInfoConfig.TryGetValue(info.AuthInfo, "AccountId"),
                password = CompanyInfoConfig.TryGetValue(info.AuthInfo, "AccountPwd")
            });
        }

        /// <summary>
        /// Static token sent with every tracking request, shared across all provider instances.
        /// </summary>
        public static string Token = "YOUR_JIACHENG_API_TOKEN";
    }
}
