/*
 * Implements a provider over one JSON web API: each operation puts an operation name into the
 * endpoint from XiaPuHelper.GetSubmitUri, posts a body built by a XiaPuHelper method with the
 * account's "UserToken" auth value, and parses the reply. Submit and forecast both post to
 * addOrUpdateOrder. The order id returned by submit is stored as RefreshNo and PrintNo, which
 * RefreshLogisticsNo and Print later send back as OrderId. Submit, Print and LogisticsForecast
 * turn caught exceptions into failed results, RefreshLogisticsNo does so only for WebException,
 * and the channel list throws on a fail status.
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
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Exceptions;

using Garnevex.Logistics.Sdk.Model;


namespace Garnevex.Logistics.Sdk.Logistics.JiaCheng
{
    class XiaPu : LogisticsProviderBase
    {
        private readonly ILogisticsCompanyInfo _companyInfo;
        /// <summary>
        /// Holds the same auth info passed to the base class; every operation reads its "UserToken"
        /// value from here on each call.
        /// </summary>
        private Properties.ILogisticsAuthInfo _logisticsAuthInfo { get; set; }

        public XiaPu(Properties.ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _logisticsAuthInfo = logisticsAuthInfo;
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);


        }

        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            var resultInfo = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);
            try
            {
                var token = _logisticsAuthInfo.AuthInfo.TryGetValue("UserToken");
                using (var WebClient = new WebClient())
                {
                    WebClient.Headers[HttpRequestHeader.ContentType] = "text/json; charset=utf-8";
                    // CreateData wraps this one order in an OrderList together with the token.
                    var data = XiaPuHelper.CreateData(requestSubLogisticsData, token);

                    // The response carries Status, TrackingNo and OrderId in the first entry of
                    // "Result", read the same way as LogisticsForecast, which posts to the same
                    // operation. A reply without entries (a token error, as the channel list reads
                    // it) is read at its top level.
                    var reply = JObject.Parse(Encoding.UTF8.GetString(WebClient.UploadData(string.Format(XiaPuHelper.GetSubmitUri(), "addOrUpdateOrder"), "POST", Encoding.UTF8.GetBytes(data))));
                    var entry = reply["Result"]?.FirstOrDefault() ?? reply;
                    // A Status other than "success", including a missing one, falls through to the
                    // failure result.
                    if (entry.Value<string>("Status") == "success")
                    {
                        string trackingNo = entry.Value<string>("TrackingNo");
                        var orderId = entry.Value<string>("OrderId");
                        // OrderId becomes both RefreshNo and PrintNo, so RefreshLogisticsNo and
                        // Print can later address this order by it.
                        return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                        {
                            TrackingNo = trackingNo,
                            RefreshNo = orderId,
                            PrintNo = orderId,
                            IsSuccess = true
                        };
                    }
                    return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                    {
                        ErrorMessages = entry.Value<string>("ErrorMessage")?.Replace("口令环错误", "账号有误,请核对账号重启提交!"),
                        IsSuccess = false
                    };
                }
            }
            catch (Exception ex)
            {
                // Network, HTTP and JSON errors alike end here as a failed result carrying the
                // exception message.
                return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                {
                    ErrorMessages = ex.Message,
                    IsSuccess = false
                };
            }
        }

        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            IResponsePrintResult printResultInfo = new ResponsePrintResult();
            using (var WebClient = new WebClient())
            {
                try
                {
                    var token = _logisticsAuthInfo.AuthInfo.TryGetValue("UserToken");
                    WebClient.Headers[HttpRequestHeader.ContentType] = "text/json; charset=utf-8";
                    // UploadData without a method argument posts the body.
                    var json = WebClient.UploadData(string.Format(XiaPuHelper.GetSubmitUri(), "printOrderByLabelType"),
                        Encoding.UTF8.GetBytes(XiaPuHelper.GetJsonStr(requestPrintData, token)));
                    var result = Encoding.UTF8.GetString(json);
                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        // The reply is decoded only to look for a PDF 1.4 or 1.5 header; the raw
                        // bytes are returned, since the decoded string would not keep binary
                        // content intact.
                        if (result.Contains("%PDF-1.5") || result.Contains("%PDF-1.4"))
                        {
                            printResultInfo.ByteBuffer = json;
                            printResultInfo.IsSuccess = true;
                            return printResultInfo;
                        }
                    }
                    // Parsing here only raises an exception when the reply is neither a recognized
                    // PDF nor JSON, and the catch reports that exception's message.
                    JObject.Parse(result);
                }
                catch (Exception ex)
                {
                    printResultInfo.ErrorMessages = ex.Message;
                }
            }
            return printResultInfo;
        }


        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
        {
            try
            {
                var token = _logisticsAuthInfo.AuthInfo.TryGetValue("UserToken");
                using (var WebClient = new WebClient())
                {
                    WebClient.Headers[HttpRequestHeader.ContentType] = "text/json; charset=utf-8";
                    WebClient.Headers["SOAPAction"] = "";
                    var json = WebClient.UploadString(string.Format(XiaPuHelper.GetSubmitUri(), "getOrderTrackingNo"),
                        XiaPuHelper.GetJson(requestRefreshData.RefreshNo, token));
                    // A null reply produces a failed result asking to fetch the number again
                    // later.
                    if (json != null)
                    {
                        var jsonObj = JObject.Parse(json);
                        // Result is read as an array before Status is checked; both branches read
                        // its first entry, and on success the order id key is "OrderID", spelled
                        // differently from the "OrderId" read in SubMit.
                        var array = jsonObj["Result"].Value<JArray>();
                        if (jsonObj["Status"].Value<string>() == "success")
                        {
                            string trackingNo = array[0].Value<string>("TrackingNo");
                            string orderId = array[0].Value<string>("OrderID");
                            return new ResponseRefreshResult(_companyInfo.Code, requestRefreshData.ChannelCode)
                            {
                                IsSuccess = true,
                                TrackingNo = trackingNo,
                                PrintNo = orderId,
                                RefreshNo = orderId
                            };
                        }
                        return new ResponseRefreshResult(_companyInfo.Code, requestRefreshData.ChannelCode)
                        {
                            IsSuccess = false,
                            ErrorMessages = array[0].Value<string>("ErrorMessage")
                        };
                    }
                    return new ResponseRefreshResult(_companyInfo.Code, requestRefreshData.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorMessages = "稍后重新获取！"
                    };
                }
            }
            catch (WebException ex)
            {
                return new ResponseRefreshResult(_companyInfo.Code, requestRefreshData.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = ex.Message
                };
            }
        }

        public override IResponseSubResult LogisticsForecast(IRequestSubData requestSubLogisticsData)
        {

            if (requestSubLogisticsData == null)
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");

            // A forecast needs a tracking number already on the order; the null-conditional also
            // rejects a missing OrderInfo with this same error.
            if (string.IsNullOrEmpty(requestSubLogisticsData.OrderInfo?.TrackingNo))
                throw new RequestParamException("TrackingNoa_NullOrEmpty", "运单号不能为空!");

            try
            {

                var token = _logisticsAuthInfo.AuthInfo.TryGetValue("UserToken");
                var head = new RequestHeadData
                {
                    ContentType = "text/json; charset=utf-8"
                };

                // GetForecastData differs from CreateData only in where the country code and phone
                // number come from.
                var data = XiaPuHelper.GetForecastData(requestSubLogisticsData.ChannelCode, requestSubLogisticsData.OrderInfo, requestSubLogisticsData.ConfigInfo, token);
                // The reply must carry a Result array; a missing one throws and is turned into a
                // failed result by the catch below.
                var jToken = JObject.Parse(Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(string.Format(XiaPuHelper.GetSubmitUri(), "addOrUpdateOrder"), head, data)))["Result"].Value<JArray>();
                if (jToken[0].Value<string>("Status") == "success")
                {
                    string trackingNo = jToken[0].Value<string>("TrackingNo");
                    string parcelId = jToken[0].Value<string>("ParcelId");
                    // A successful forecast returns only the tracking number, with no RefreshNo or
                    // PrintNo.
                    return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                    {
                        TrackingNo = trackingNo,
                        IsSuccess = true
                    };
                }
                return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                {
                    ErrorMessages = jToken[0].Value<string>("ErrorMessage"),
                    IsSuccess = false
                };
            }
            catch (Exception ex)
            {
                return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                {
                    ErrorMessages = ex.Message,
                    IsSuccess = false
                };
            }
        }

        public override List<JsonChannel> GetLogisticsChannels()
        {

            var token = _logisticsAuthInfo.AuthInfo.TryGetValue("UserToken");
            using (var WebClient = new WebClient())
            {
                var list = new List<JsonChannel>();
                WebClient.Headers[HttpRequestHeader.ContentType] = "text/json; charset=utf-8";
                var data = XiaPuHelper.GetPostType(token);
                var reply = JObject.Parse(Encoding.UTF8.GetString(WebClient.UploadData(string.Format(XiaPuHelper.GetSubmitUri(), "listShipwayCodes"), Encoding.UTF8.GetBytes(data))));

                // A Status of "fail", in any letter case, is raised as an exception with the
                // provider phrase rewritten the same way as in SubMit.
                if (reply.Value<string>("Status").Equals("fail", StringComparison.CurrentCultureIgnoreCase))
                    throw new Exception(reply.Value<string>("ErrorMessage").Replace("口令环错误", "账号有误,请核对账号重启提交!"));

                var channels = reply["Result"].Value<JArray>();
                // Each channel entry maps Name to Title and Code to Code, in the provider's order.
                foreach (var postArr in channels)
                {

                    list.Add(new JsonChannel()
                    {
                        Title = postArr["Name"].Value<string>(),
                        Code = postArr["Code"].Value<string>()
                    });
                }
                return list;
            }
        }
    }


    #region 辅助拓展类

    /// <summary>
    /// Builds request bodies as anonymous objects serialized with Newtonsoft.Json, using ArrayList
    /// for the lists that get filled after the object is created.
    /// </summary>
    public static class XiaPuHelper
    {
        public static string Token = "YOUR_TOKEN";

        /// <summary>
        /// Produces one order in OrderList; each order detail adds one entry to OrderItemList and
        /// one to CustomsItemList, so index i in both lists describes the same detail. Currency is
        /// always "USD", and Company, AgentOrder and ReceiverAlternateAddress are always sent
        /// empty.
        /// </summary>
        public static string CreateData(IRequestSubData order, string token)
        {
            var auth = new { Token = token, OrderList = new ArrayList() };
            var orderitem = new
            {
                Orders = order.OrderInfo.PackageNumber, ProductType = order.ChannelCode, Company = "", AgentOrder = "", ReceiverName = order.OrderInfo.Contact, ReceiverAddress1 = order.OrderInfo.Address1, ReceiverAddress2 = order.OrderInfo.Address2, ReceiverCity = order.OrderInfo.City, ReceiverState = order.OrderInfo.Province, ReceiverCountry = order.OrderInfo.GetCountryCode(), ReceiverPhone = order.OrderInfo.Phone, ReceiverZipCode = order.OrderInfo.PostCode, ReceiverEmail = order.OrderInfo.Email, ReceiverAlternateAddress = "", OrderItemList = new ArrayList(),
                OrderCustoms = new
                {
                    Currency = "USD",
                    CargoType = order.ConfigInfo.TryGetValue("CargoType"),
                    CustomsItemList = new ArrayList()
                }
            };
            auth.OrderList.Add(orderitem);
            foreach (var info in order.OrderInfo.OrderDetails)
            {
                var item = new { Title = info.Title, ImageUrl = info.ImageUrl, LinkUrl = info.LinkUrl, SKU = info.SkuCode, Quantity = info.Quantity };
                var customsItemList = new
                {
                    Quantity = info.Quantity,
                    NameEn = info.TradeNameEn,
                    NameCn = info.TradeNameCn,
                    Weight = (info.DeclareWeight / 1000),
                    UnitCharge = info.DeclareValue
                };
                orderitem.OrderItemList.Add(item);
                orderitem.OrderCustoms.CustomsItemList.Add(customsItemList);
            }
            return JsonConvert.SerializeObject(auth);

        }

        /// <summary>
        /// Reads only the first PrintDatas entry and sends each of its PrintNos as an OrderId; an
        /// empty PrintDatas throws here, which Print then reports as its error. LabelFormat is
        /// always "pdf", matching the PDF check in Print.
        /// </summary>
        public static string GetJsonStr(IRequestPrintData requestPrintData, string token)
        {
            var prints = new { Token = token, PrintType = requestPrintData.ConfigInfos.TryGetValue("PrintType"), LabelFormat = "pdf", Bginfo = requestPrintData.ConfigInfos.TryGetValue("Bginfo"), PrintCargo = requestPrintData.ConfigInfos.TryGetValue("PrintCargo"), OrdersList = new ArrayList() };
            for (int i = 0; i < requestPrintData.PrintDatas[0].PrintNos.Count(); i++)
            {
                var from = new { OrderId = requestPrintData.PrintDatas[0].PrintNos[i] };
                prints.OrdersList.Add(from);
            }
            return JsonConvert.SerializeObject(prints);
        }

        /// <summary>
        /// Wraps the single refresh number as a one-element OrdersList.
        /// </summary>
        public static string GetJson(string RefreshNo, string token)
        {
            var prints = new { Token = token, OrdersList = new ArrayList() };
            var form = new { OrderId = RefreshNo };
            prints.OrdersList.Add(form);
            return JsonConvert.SerializeObject(prints);
        }

        /// <summary>
        /// The {0} placeholder is filled with the operation name by every caller, for example
        /// "getOrderTrackingNo".
        /// </summary>
        public static string GetSubmitUri()
        {
            return "https://ishipper.harpost.com/ishipper/openapi/user/1.2/{0}";

        }

        /// <summary>
        /// Builds the same shape as CreateData from separately passed parts, but takes the country
        /// from CountryCode and the phone from PhoneAndTel with commas turned into slashes, so
        /// "123,456" is sent as "123/456".
        /// </summary>
        public static string GetForecastData(string channelCode, OrderInfo orderInfo, List<ConfigInfo> configValues, string token)
        {
            var auth = new { Token = token, OrderList = new ArrayList() };
            var orderitem = new
            {
                Orders = orderInfo.PackageNumber, ProductType = channelCode, Company = "", AgentOrder = "", ReceiverName = orderInfo.Contact, ReceiverAddress1 = orderInfo.Address1, ReceiverAddress2 = orderInfo.Address2, ReceiverCity = orderInfo.City, ReceiverState = orderInfo.Province, ReceiverCountry = orderInfo.CountryCode, ReceiverPhone = orderInfo.PhoneAndTel?.Replace(",", "/"), ReceiverZipCode = orderInfo.PostCode, ReceiverEmail = orderInfo.Email, ReceiverAlternateAddress = "", OrderItemList = new ArrayList(),
                OrderCustoms = new
                {
                    Currency = "USD",
                    CargoType = configValues.TryGetValue("CargoType"),
                    CustomsItemList = new ArrayList()
                }
            };
            auth.OrderList.Add(orderitem);
            foreach (var info in orderInfo.OrderDetails)
            {
                var item = new { Title = info.Title, ImageUrl = info.ImageUrl, LinkUrl = info.LinkUrl, SKU = info.SkuCode, Quantity = info.Quantity };
                var customsItemList = new
                {
                    Quantity = info.Quantity,
                    NameEn = info.TradeNameEn,
                    NameCn = info.TradeNameCn,
                    Weight = (info.DeclareWeight / 1000),
                    UnitCharge = info.DeclareValue
                };
                orderitem.OrderItemList.Add(item);
                orderitem.OrderCustoms.CustomsItemList.Add(customsItemList);
            }
            return JsonConvert.SerializeObject(auth);
        }

        /// <summary>
        /// The channel list request carries only the token.
        /// </summary>
        public static string GetPostType(string token)
        {
            var post = new { Token = token };
            return JsonConvert.SerializeObject(post);
        }
    }
    #endregion
}
