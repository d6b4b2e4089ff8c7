/*
 * Wraps a parcel carrier's JSON web API behind the LogisticsProviderBase contract for order
 * submission, forecast, waybill-number refresh and label printing. Each public entry point
 * validates its request and builds a Basic authorization header from the UserName and AccountToken
 * config values through GetCusIdAndToken. It then sends a JSON body or query string through
 * RequestLogisticsInfo.HttpWebClient to a URI from the company info resolved in the constructor,
 * logs request and reply, and maps the reply's ResultCode and Item array onto a result object.
 * SubMit and LogisticsForecast share GetSubmit, which serialises the order with GetOrderData,
 * while Print serialises label numbers with GetDatas. The CustomerOrderId returned by a submission
 * is the key RefreshLogisticsNo later queries by.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Properties;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Garnevex.Logistics.Sdk.Logistics
{
    /// <summary>
    /// The attribute flags every use of this class as obsolete, carrying the given message.
    /// </summary>
    [Obsolete("旧接口")]
    class Obsolete_YunExpress : LogisticsProviderBase
    {
        /// <summary>
        /// 物流接口对象
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;
        /// <summary>
        /// Resolves the company info once from the auth record's LogisticsCompany; its Service URIs
        /// and Code are used by every request and result below.
        /// </summary>
        public Obsolete_YunExpress(ILogisticsAuthInfo logisticsAuthInfo)
            : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }
        /// <summary>
        /// 提交订单
        /// </summary>
        /// <param name="requestSubLogisticsData"></param>
        /// <returns></returns>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // Unlike LogisticsForecast, no tracking number is demanded here, yet GetOrderData
            // still sends OrderInfo.TrackingNo as CustomerOrderId.
            if (requestSubLogisticsData == null)
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            return GetSubmit(requestSubLogisticsData);
        }
        /// <summary>
        /// 物流预报
        /// </summary>
        /// <param name="requestSubLogisticsData"></param>
        /// <returns></returns>
        public override IResponseSubResult LogisticsForecast(IRequestSubData requestSubLogisticsData)
        {
            if (requestSubLogisticsData == null)
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            // The tracking number is required because GetOrderData sends it as CustomerOrderId,
            // the key the reply echoes and RefreshLogisticsNo queries by. The null-conditional
            // makes a missing OrderInfo fail this same check instead of throwing a null reference.
            if (string.IsNullOrEmpty(requestSubLogisticsData.OrderInfo?.TrackingNo))
                throw new RequestParamException("TrackingNoa_NullOrEmpty", "运单号不能为空!");
            return GetSubmit(requestSubLogisticsData);
        }

        /// <summary>
        /// Posts one order and turns the reply into a result. It returns null in three cases: a
        /// blank UserName, a null reply body, or a ResultCode of 0000 whose first Item has a Status
        /// other than 1, so callers must handle null.
        /// </summary>
        private IResponseSubResult GetSubmit(IRequestSubData data)
        {
            var cusIdAndToken = GetCusIdAndToken(LogisticsAuthInfo.AuthInfo);
            // GetCusIdAndToken returns two elements, UserName and the header value; the request
            // proceeds only if both are non-blank.
            if (cusIdAndToken != null && cusIdAndToken.Length == 2 &&
                !string.IsNullOrWhiteSpace(cusIdAndToken[0]) &&
                !string.IsNullOrWhiteSpace(cusIdAndToken[1]))
            {
                string result = null;
                // Built outside the try, so exceptions from serialising the order propagate as
                // they are rather than being replaced by the fixed messages below.
                var requestData = GetOrderData(data.ChannelCode, data.OrderInfo, data.ConfigInfo);
                try
                {
                    var requestHeadData = new RequestHeadData()
                    {
                        Version = "1.0",
                        ContentType = "application/json;charset=UTF-8",
                        AuThoriZation = cusIdAndToken[1],
                    };
                    // The body is the one-element JSON array from GetOrderData; the reply bytes
                    // are decoded as UTF-8 before being logged together with the request.
                    result = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(_companyInfo.Service.SubmitUri, requestHeadData, requestData));
                    CompanyInfoHelper.LogAsyncObjData(data, requestData, result);
                }
                catch (Exception ex)
                {
                    // Any failure whose message contains 401 is reported with one fixed message,
                    // and every other failure gets a fixed network message; the caught exception
                    // is not attached to either.
                    if (ex.Message.Contains("401"))
                    {
                        throw new Exception("验证码输入错误,请重新输入后再试！");
                    }
                    throw new Exception("服务链接失败，请检查网络是否正常或联系云途物流！");
                }
                if (result != null)
                {
                    // JObject.Parse throws on a reply that is not a JSON object, and the indexers
                    // below assume ResultCode exists and, on success, that Item is a non-empty
                    // array.
                    JObject jsonObject = JObject.Parse(result);
                    var resultCode = jsonObject["ResultCode"].Value<string>();
                    //成功则返回提交订单成功，并将跟踪号传入
                    if (resultCode == "0000")
                    {
                        // Only the first Item entry is read, matching the single order sent.
                        // Status 1 is the only accepted outcome; any other status falls through to
                        // return null.
                        int status = jsonObject["Item"].Value<JArray>()[0]["Status"].Value<int>();
                        string WayBillNumber = jsonObject["Item"].Value<JArray>()[0]["WayBillNumber"].Value<string>();
                        string trackingNumber = jsonObject["Item"].Value<JArray>()[0]["TrackingNumber"].Value<string>();
                        string OrderId = jsonObject["Item"].Value<JArray>()[0]["CustomerOrderId"].Value<string>();
                        if (status == 1)
                        {
                            // CustomerOrderId is echoed back as RefreshNo, because
                            // RefreshLogisticsNo later queries by it.
                            return new ResponseSubResult(_companyInfo.Code,data.ChannelCode)
                            {
                                IsSuccess = true,
                                TrackingNo = trackingNumber,
                                PrintNo = WayBillNumber,
                                RefreshNo = OrderId
                            };
                        }
                    }
                    else
                    {
                        // Code 1001 joins ResultDesc with the first item's Feedback; for example
                        // ResultDesc "X" and Feedback "Y" give "X-Y", and a blank part is dropped
                        // so only "X" would remain.
                        if (resultCode == "1001")
                        {
                            return new ResponseSubResult(_companyInfo.Code, data.ChannelCode)
                            {
                                IsSuccess = false,
                                ErrorMessages =
                                    string.Join("-",
                                        new[]
                                        {
                                            jsonObject["ResultDesc"].Value<string>(),
                                            jsonObject["Item"].Value<JArray>()?[0]["Feedback"].Value<string>()
                                        }.Where(t => !string.IsNullOrWhiteSpace(t)))
                            };
                        }
                        else
                        {
                            // Any other code joins the code itself with ResultDesc, so code "E1"
                            // with description "bad" gives "E1-bad".
                            return new ResponseSubResult(_companyInfo.Code, data.ChannelCode)
                            {
                                IsSuccess = false,
                                ErrorMessages =
                                    string.Join("-",
                                        new[]
                                        {
                                            resultCode, jsonObject["ResultDesc"].Value<string>()
                                        }.Where(t => !string.IsNullOrWhiteSpace(t)))
                            };
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 刷新物流单号
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData data)
        {
            // Looks up an order by RefreshNo, the CustomerOrderId echoed at submission, through a
            // query string on QueryUri.
            if (data == null)
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            if (string.IsNullOrWhiteSpace(data.RefreshNo))
                throw new RequestParamException("RefreshNo_NULL", "刷新单号不能为空!");

            var cusIdAndToken = GetCusIdAndToken(LogisticsAuthInfo.AuthInfo);

            StringBuilder requestUrl = new StringBuilder();
            requestUrl.Append(_companyInfo.Service.QueryUri);
            // RefreshNo is appended as it stands, without URL encoding, so it should hold only
            // characters valid in a query string.
            requestUrl.Append("?orderId=" + data.RefreshNo + string.Empty);
            //요청헤드값 
            var requestHeadData = new RequestHeadData()
            {
                Version = "1.0",
                AuThoriZation = cusIdAndToken[1],
            };
            string result = null;
            // Unlike the submit and print paths, transport failures reach the caller as they are
            // rather than being replaced by fixed messages.
            try
            {
                result = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(requestUrl.ToString(), requestHeadData));
                CompanyInfoHelper.LogAsyncObjData(data, requestUrl.ToString(), result);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            if (result != null)
            {
                JObject jsonObject = JObject.Parse(result);
                var resultCode = jsonObject["ResultCode"].Value<string>();
                //成功则返回提交订单成功，并将跟踪号传入
                if (resultCode == "0000")
                {
                    // Items are scanned in order and the first non-blank TrackingNumber wins,
                    // serving as both tracking and print number; if none has one, or Item is
                    // empty, control falls through to return null.
                    foreach (JToken jToken in jsonObject["Item"].Value<JArray>())
                    {
                        var trackingNumber = ((JObject)jToken)["TrackingNumber"].Value<string>();
                        if (!string.IsNullOrWhiteSpace(trackingNumber))
                        {
                            return new ResponseRefreshResult(_companyInfo.Code, data.ChannelCode)
                            {
                                IsSuccess = true,
                                TrackingNo = trackingNumber,
                                PrintNo = trackingNumber
                            };
                        }
                    }
                }
                else
                {
                    // Only ResultDesc is reported, so a blank description leaves ErrorMessages
                    // empty.
                    return new ResponseRefreshResult(_companyInfo.Code, data.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorMessages = string.Join("-", new[] { jsonObject["ResultDesc"].Value<string>() }.Where(t => !string.IsNullOrWhiteSpace(t)))
                    };
                }
            }
            return null;
        }

        /// <summary>
        /// 打印面单
        /// </summary>
        /// <param name="requestPrintData"></param>
        /// <returns></returns>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            if (requestPrintData == null)
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");

            var cusIdAndToken = GetCusIdAndToken(LogisticsAuthInfo.AuthInfo);
            // Only the first PrintDatas entry's PrintNos are sent; further entries are not, and an
            // empty PrintDatas list throws here.
            var requestData = GetDatas(requestPrintData.PrintDatas[0].PrintNos);
            string result = null;
            try
            {
                var requestHeadData = new RequestHeadData()
                {
                    Version = "1.0",
                    AuThoriZation = cusIdAndToken[1],
                    ContentType = "application/json;charset=UTF-8"
                };
                result = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(_companyInfo.Service.PrintUri, requestHeadData, requestData));
                CompanyInfoHelper.LogAsyncObjData(requestPrintData, requestData, result);
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("401"))
                {
                    throw new Exception("验证码输入错误,请重新输入后再试！");
                }
                throw new Exception("服务链接失败，请检查网络是否正常或联系云途物流！");
            }
            // A null or blank body skips parsing and ends in the bare failure result at the end of
            // the method.
            if (!string.IsNullOrWhiteSpace(result))
            {
                JObject reply = null;
                try
                {
                    reply = JObject.Parse(result);
                }
                catch
                {
                    throw new Exception("服务器返回的格式不正确，请联系云途物流！");
                }
                // An empty Item array is recognised by its serialised text "[]" and reported with
                // ResultDesc, which may be missing and then leaves the message empty.
                var Item = reply["Item"].Value<JArray>();
                if ((Item == null ? null : Item.ToString()) == "[]")
                {
                    return new ResponsePrintResult
                    {
                        IsSuccess = false,
                        ErrorMessages = string.Join("-", new[] { (reply["ResultDesc"]?.ToString() ?? "") }.Where(t => !string.IsNullOrWhiteSpace(t)))
                    };
                }

                // Every path in this loop returns, so only the first Item entry is examined: a
                // non-blank Url means success, otherwise the first LabelPrintInfos ErrorBody
                // becomes the message.
                foreach (JObject jObject in Item)
                {
                    var Url = jObject["Url"].Value<string>();
                    if (!string.IsNullOrWhiteSpace(Url))
                    {
                        return new ResponsePrintResult
                        {
                            IsSuccess = true,
                            Url = Url
                        };
                    }

                    return new ResponsePrintResult
                    {
                        IsSuccess = false,
                        ErrorMessages = string.Join("-", new[] { jObject["LabelPrintInfos"].Value<JArray>()[0]["ErrorBody"].Value<string>() }.Where(t => !string.IsNullOrWhiteSpace(t)))
                    };
                }
            }
            return new ResponsePrintResult
            {
                IsSuccess = false
            };

        }


        /// <param name="configValues"></param>
        /// <returns>Item1:cusId,Item2:toKen</returns>
        private string[] GetCusIdAndToken(List<ConfigInfo> configValues)
        {
            // Builds an HTTP Basic header from UserName and AccountToken joined by "&", with bytes
            // taken from Encoding.Default; user "u" and token "t" give "u&t", Base64 "dSZ0", so
            // element 1 is "Basic dSZ0" and element 0 is "u".
            var UserName = CompanyInfoConfig.TryGetValue(configValues, "UserName");
            var AccountToken = CompanyInfoConfig.TryGetValue(configValues, "AccountToken");
            string userpwd = UserName + "&" + AccountToken;
            string token = System.Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(userpwd));
            string auth = "Basic " + token;
            return new[] { UserName, auth };
        }

        /// <summary>
        /// 获取国家代码
        /// </summary>
        /// <param name="CountryCode"></param>
        /// <returns></returns>

        private string GetCountryCode(string CountryCode)
        {
            // Blank input becomes an empty string, "UK" is mapped to "GB", and every other code
            // passes through unchanged.
            if (string.IsNullOrWhiteSpace(CountryCode))
            {
                return "";
            }
            if (CountryCode == "UK")
            {
                return "GB";
            }
            return CountryCode;
        }

        /// <summary>
        /// 响应的订单数据
        /// </summary>
        /// <param name="channelCode"></param>
        /// <param name="orderInfo"></param>
        /// <param name="configValues"></param>
        /// <returns></returns>
        private string GetOrderData(string channelCode, OrderInfo orderInfo, List<ConfigInfo> configValues)
        {
            //recipientInformation
            var recipientInformation = new
            {
                Street = string.Empty,
                CountryCode = GetCountryCode(orderInfo.CountryCode),
                ContactPerson = orderInfo.Contact,
                City = string.Empty,
                Company = orderInfo.CompanyName,
                StreetAddress = orderInfo.Address.Replace("\r\n"," "),
                RecipientCity = orderInfo.City,
                RecipientProvince = orderInfo.Province,
                RecipientPostCode = orderInfo.PostCode,
                RecipientCellPhone = orderInfo.PhoneOrTel
            };

            //shipperInformation
            var _SenderAddress = orderInfo.SenderAddress;
            // Shipper country is fixed to "CN"; the sender address object itself must be non-null,
            // while a null StreetAddress is serialised as null.
            var shipperInformation = new
            {
                CountryCode = "CN",
                CompanyNumber = string.Empty,
                ShipperName = _SenderAddress.Name,
                CompanyName = "",
                StreetAddress = _SenderAddress.StreetAddress?.Replace("\r\n"," "),
                Shipper_city = _SenderAddress.City,//寄件市
                Shipper_province = _SenderAddress.Province,//寄件省
                Shipper_postcode = _SenderAddress.PostCode,//寄件邮编
                ShipperPhone = _SenderAddress.Phone
            };
            // Only the exact value "0" yields "false"; a missing key or any other value yields
            // "true", and both are sent as strings rather than JSON booleans.
            var returnOrNot = CompanyInfoConfig.TryGetValue(configValues, "IsRetrun") == "0" ? "false" : "true";
            var logisticsTypeValue = CompanyInfoConfig.TryGetValue(configValues, "LogisticsTypeValue");
            var insureAmount = CompanyInfoConfig.TryGetValue(configValues, "InsureAmount");
            // A blank or missing InsureAmount is sent as "0".
            if (string.IsNullOrWhiteSpace(insureAmount))
            {
                insureAmount = "0";
            }
            //orderInformation
            var orderInformation = new
            {
                OverseasWarehouseName = string.Empty,
                CustomerOrderId = orderInfo.TrackingNo,
                CustomerUserId = orderInfo.PackageNumber,
                ShippingMethod = channelCode,
                Weight = orderInfo.TotalDeclareWeight / 1000,
                OrderNote = string.Empty,
                PlatformCode = string.Empty,
                ShippingLabelURL = string.Empty,
                PackageQuantity = 1,
                PackageLength = 1,
                PackageWidth = 1,
                PackageHeight = 1,
                RecipientAddresses = recipientInformation,
                ShippingFromAccount = shipperInformation,
                IsReturn = returnOrNot,
                LogisticsProductsNo = logisticsTypeValue,
                Remarks = orderInfo.CompanyName,
                EMSremarks = orderInfo.Address.Replace("\r\n"," "),
                InsureType = CompanyInfoConfig.TryGetValue(configValues, "InsureType"),
                InsureAmount = insureAmount,
                ApplicationInfos = new ArrayList(),
                GoodType = "QZS"
            };


            // ApplicationInfos is an ArrayList because anonymous-type properties are read-only;
            // the list itself can still be filled here, one customs line per order detail, and an
            // empty OrderDetails leaves it empty.
            foreach (OrderDetailInfo orderDetailInfo in orderInfo.OrderDetails)
            {
                // Item weight is divided by 1000 like the order's TotalDeclareWeight, with
                // precision set by the numeric type of DeclareWeight.
                var orderData = new
                {
                    NameCN = orderDetailInfo.TradeNameEn,
                    HSCode = orderDetailInfo.HsCode,
                    Quantity = orderDetailInfo.Quantity,
                    UnitPrice = orderDetailInfo.DeclareValue,
                    Weight = orderDetailInfo.DeclareWeight / 1000,
                    NameEN = orderDetailInfo.TradeNameCn,
                    EBaySKU = orderDetailInfo.SkuCode,
                    Note = orderDetailInfo.Remark
                };
                orderInformation.ApplicationInfos.Add(orderData);
            }

            // The single order is wrapped in brackets so the body is a one-element JSON array,
            // which GetSubmit answers by reading Item[0].
            return $"[{JsonConvert.SerializeObject(orderInformation)}]";
        }

        /// <param name="datas"></param>
        /// <returns></returns>
        private string GetDatas(List<string> datas)
        {
            // Writes the numbers as a JSON string array: for "A" and "B" the builder reaches
            // ["A","B"," and dropping the trailing two characters then adding "]" gives ["A","B"];
            // an empty list leaves only "]".
            StringBuilder builder = new StringBuilder();
            builder.Append("[\"");
            //写入单号
            foreach (string item in datas)
            {
                builder.Append(item + "\",\"");
            }
            //清除最后两个字符
            builder.Remove(builder.Length - 2, 2);
            //写入结束符
            builder.Append("]");
            return builder.ToString();
        }
    }
}
