/*
 * Wraps the carrier's HTTP service. It logs in to get a ticket, lists product channels and creates
 * orders in one of two shapes. GetAuthResult posts form-encoded credentials and appends the
 * returned ticket to the auth config as a "Token" entry. The other calls send that entry in a
 * ticket header, so authentication must run first. Every call builds its URL from the static
 * CompanyInfo field, which must be assigned before use and is one value shared by all callers.
 * GetSubmitData chooses PACKETData or EXPRESSData to build the order JSON, then maps the reply's
 * numbers into a submit result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Enums;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.YDQQ
{
    /// <summary>
    /// 云达系统类
    /// </summary>
    public static class YDQQSystem
    {
        /// <summary>
        /// Holds the service URIs and the company code for every method; nothing in this class
        /// guards it, so concurrent callers see whichever value was assigned last.
        /// </summary>
        public static ILogisticsCompanyInfo CompanyInfo;
        const char SPLIT = '&';
        /// <summary>
        /// 云达获取授权
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <returns></returns>
        public static IResponseAuthResult GetAuthResult(ILogisticsAuthInfo AuthInfo)
        {
            // Any failure, such as a network error, a non-JSON reply or a missing code, msg or
            // content.ticket field, is returned as an unsuccessful result carrying the exception
            // message instead of being thrown.
            try
            {
                using (WebClient w = new WebClient())
                {
                    // Credentials are read from the "username" and "Password" config keys and
                    // URL-encoded, so characters such as & or = in a password cannot split the
                    // form body.
                    string data = $"accountCode={HttpUtility.UrlEncode(CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "username"))}&password={HttpUtility.UrlEncode(CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "Password"))}";
                    w.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    JObject resultJob = JObject.Parse(Encoding.UTF8.GetString(w.UploadData($"{CompanyInfo.Service.VerifyUri}auth/login.json", Encoding.UTF8.GetBytes(data))));

                    // The service reports success with code "0". Add appends rather than replaces,
                    // so each successful login adds another Token entry to the same config list.
                    if (resultJob["code"].Value<string>().Equals("0"))
                    {
                        AuthInfo.AuthInfo.Add(new ConfigInfo { Identity = "Token", ConfigValue = resultJob["content"]["ticket"].Value<string>() });
                        // ResultData is the caller's own config list, now holding the ticket that
                        // later calls send.
                        return new ResponseAuthResult { IsSuccess = true, ResultData = AuthInfo.AuthInfo };
                    }
                    else
                    {
                        return new ResponseAuthResult { IsSuccess = false, ErrorMessages = resultJob["msg"].Value<string>() };
                    }


                }
            }
            catch (Exception ex)
            {
                return new ResponseAuthResult() { IsSuccess = false, ErrorMessages = ex.Message };
            }
        }
        public static List<JsonChannel> GetLogisticsChannels(ILogisticsAuthInfo AuthInfo)
        {
            var list = new List<JsonChannel>();
            // Only the YDQQ company code triggers a request; any other code returns the empty list
            // at once.
            if (new List<LogisticsCompanyEnum> { LogisticsCompanyEnum.YDQQ }.Contains(CompanyInfo.Code))
            {
                using (WebClient w = new WebClient())
                {
                    // The ticket is sent twice, in the JSON body and in the ticket header.
                    var data = new { ticket = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "Token") };
                    try
                    {
                        w.Headers[HttpRequestHeader.ContentType] = "application/json";
                        w.Headers[HttpRequestHeader.Accept] = "application/json";
                        w.Headers["ticket"] = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "Token");
                        JObject resultJob = JObject.Parse(Encoding.UTF8.GetString(w.UploadData($"{CompanyInfo.Service.QueryChannelUri}/basicData/getAllProduct.json", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data)))));
                        // A code other than "0" raises no error; the list comes back empty.
                        if (resultJob["code"].Value<string>().Equals("0"))
                        {
                            // Each product's productCode and productName become a channel's Code
                            // and Title.
                            foreach (JToken item in resultJob["content"]["productList"].Value<JArray>())
                            {
                                list.Add(new JsonChannel { Code = item.Value<string>("productCode"), Title = item.Value<string>("productName") });

                            }
                        }
                        return list;
                    }

                    catch (WebException w_ex)
                    {
                        // If the server sent an error body, the message is built from its code and
                        // msg fields. An empty body falls back to the response object's text, and
                        // no response at all falls back to the WebException message.
                        if (w_ex.Response != null)
                        {
                            using (StreamReader str = new StreamReader(w_ex.Response.GetResponseStream(), Encoding.UTF8))
                            {
                                string resultData = str.ReadToEnd();
                                if (!string.IsNullOrWhiteSpace(resultData))
                                {
                                    JObject resultJob = JObject.Parse(resultData);
                                    throw new Exception($"{resultJob["code"].Values<string>()}:{resultJob["msg"].Values<string>()}");
                                }
                                else
                                {
                                    throw new Exception(w_ex.Response.ToString());
                                }
                            }
                        }
                        else
                        {
                            throw new Exception(w_ex.Message);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 选中物流获取物流单号
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static IResponseSubResult GetSubmitData(ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            // As in GetAuthResult, any failure, including missing content fields in the reply,
            // comes back as an unsuccessful result with the exception message.
            try
            {
                using (WebClient w = new WebClient())
                {
                    w.Headers[HttpRequestHeader.ContentType] = "application/json";
                    w.Headers[HttpRequestHeader.Accept] = "application/json";
                    // Token is the ticket appended by GetAuthResult.
                    w.Headers["ticket"] = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "Token");
                    string result = null;
                    JObject resultJob;
                    // OrderType "PACKET" selects the small-parcel endpoint order/createOrder.json.
                    // Any other value selects the bulk endpoint order/express/createOrder.json.
                    if (CompanyInfoConfig.TryGetValue(data.ConfigInfo, "OrderType") == "PACKET")
                    {
                        //平常小包
                        string json = PACKETData(data);
                        result = Encoding.UTF8.GetString(w.UploadData($"{CompanyInfo.Service.SubmitUri}order/createOrder.json", Encoding.UTF8.GetBytes(json)));
                        // The order type and the request JSON, joined by "___", are handed to the
                        // logging helper with the raw reply before parsing, so a reply that fails
                        // to parse is still passed on.
                        CompanyInfoHelper.LogAsyncObjData(data, CompanyInfoConfig.TryGetValue(data.ConfigInfo, "OrderType") + "___" + json, result);
                    }
                    else
                    {
                        //大货
                        string json = EXPRESSData(data);
                        result = Encoding.UTF8.GetString(w.UploadData($"{CompanyInfo.Service.SubmitUri}order/express/createOrder.json", Encoding.UTF8.GetBytes(json)));
                        CompanyInfoHelper.LogAsyncObjData(data, CompanyInfoConfig.TryGetValue(data.ConfigInfo, "OrderType") + "___" + json, result);
                    }
                    resultJob = JObject.Parse(result);
                    if (resultJob["code"].Value<string>().Equals("0"))
                    {
                        // frtTrackNumber serves as both the tracking and the print number, while
                        // trackNumber becomes RefreshNo for later refresh calls.
                        string frtTrackNumber = resultJob["content"]["frtTrackNumber"].Value<string>();
                        string trackNumber = resultJob["content"]["trackNumber"].Value<string>();
                        return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = true, TrackingNo = frtTrackNumber, RefreshNo = trackNumber, PrintNo = frtTrackNumber };
                    }
                    else
                    {
                        return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = resultJob["msg"].Value<string>() };
                    }
                }
            }
            catch (Exception ex)
            {
                return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = ex.Message };
            }
        }
        /// <summary>
        /// 大货需要提交数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static string EXPRESSData(IRequestSubData data)
        {
            // The bulk payload nests the recipient fields under order and puts boxes and
            // declarations in sibling lists.
            var order = new
            {
                order = new
                {
                    orderCode = data.OrderInfo.PackageNumber,//订单编号
                    productCode = data.ChannelCode,//渠道
                    totalNum = data.OrderInfo.TotalQuantity,//物品数量
                    countryCode = data.OrderInfo.CountryCode,//国家简码
                    state = data.OrderInfo.Province,//省
                    city = data.OrderInfo.City,//城市
                    address = data.OrderInfo.Address1,//地址1
                    address2 = data.OrderInfo.Address2,//地址2
                    consignee = data.OrderInfo.Contact,//收件人
                    phone = data.OrderInfo.PhoneAndTel,//收件人电话
                    zipCode = data.OrderInfo.PostCode,//邮编
                    cargoType = CompanyInfoConfig.TryGetValue(data.ConfigInfo, "CargoType"),//物品类型CARGO, DOCUMENT,SAMPLE
                    memo = data.OrderInfo.OrderRemark//备注
                },
                boxList = new List<object>(),
                declareList = new List<object>()
            };
            // Exactly one box is sent, always 10 by 10 by 10. Its weight is the total declared
            // weight divided by 1000, so 2500 becomes 2.5 if the weight type keeps fractions, or 2
            // if it is an integer type.
            object boxArray = new { outerBoxId = "1", length = 10, width = 10, height = 10, weight = (data.OrderInfo.TotalDeclareWeight) / 1000 };
            order.boxList.Add(boxArray);
            foreach (var item in data.OrderInfo.OrderDetails)
            {
                // Each detail line becomes one declaration with currency fixed to USD and its
                // weight divided by 1000 like the box. The same IfCharged config value is sent as
                // isPowerBattery on every line.
                object declare = new { skuCode = item.SkuCode, hsCode = item.HsCode, export = item.TradeNameCn, enDesc = item.TradeNameEn, num = item.Quantity, currency = "USD", price = item.DeclareValue, weight = item.DeclareWeight / 1000, isPowerBattery = CompanyInfoConfig.TryGetValue(data.ConfigInfo, "IfCharged") };
                order.declareList.Add(declare);
            }
            return JsonConvert.SerializeObject(order);
        }
        /// <summary>
        /// 平常小包需要提交的数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static string PACKETData(IRequestSubData data)
        {
            // Unlike EXPRESSData, weights here are sent as given, without division. The address is
            // the single Address field rather than Address1 and Address2, and the fields are not
            // wrapped in an outer order object.
            ArrayList declareList = new ArrayList();
            foreach (OrderDetailInfo item in data.OrderInfo.OrderDetails)
            {
                var declare = new { code = item.HsCode, price = item.DeclareValue, quantity = item.Quantity, sku = item.SkuCode, productName = item.TradeNameCn, productNameEn = item.TradeNameEn, weight = item.DeclareWeight, isPowerBattery = CompanyInfoConfig.TryGetValue(data.ConfigInfo, "IfCharged") };
                declareList.Add(declare);
            }


            var order = new
            {
                address = data.OrderInfo.Address,//地址
                state = data.OrderInfo.Province,//省
                countryCode = data.OrderInfo.CountryCode,//国家简码
                city = data.OrderInfo.City,//城市
                trackingNumber = data.OrderInfo.TrackingNo,//跟踪号
                zipCode = data.OrderInfo.PostCode,//邮编
                username = data.OrderInfo.Contact,//收件人
                orderCode = data.OrderInfo.PackageNumber,//订单编号 和邮编共同形成唯一
                productCode = data.ChannelCode,//物流渠道
                remark = data.OrderInfo.OrderRemark,//备注
                declareList = declareList,
                mobile = data.OrderInfo.PhoneAndTel,//手机号码
                totalWeight = data.OrderInfo.TotalDeclareWeight //总重量
            };
            return JsonConvert.SerializeObject(order);
        }

        //产生System要提交的数据
        private static string GetSystemJsonData(ILogisticsAuthInfo AuthInfo, OrderInfo order, List<ConfigInfo> configs)
        {
            var money = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId");//客户账号 
            var shopname = CompanyInfoConfig.TryGetValue(configs, "order_shopname");

            var data = new
            {
                Customer = money,
                orders = new ArrayList()
            };
            var od = new
            {
                customerorder = order.PackageNumber,  //订单号
                consignee = order.Contact,   //收件人
                tel = order.Phone,
                moblie = order.Tel,
                email = order.Email,
                zipcode = order.PostCode,
                prv = order.Province,
                city = order.City,
                address = order.Address,
                addrE = order.Address + "、" + order.City + "、" + order.Province + "、" + order.CountryEn,   //addrE
                refee = order.PackageNumber,
                shopName = shopname,   //shopname
                orderItem = new ArrayList()
            };
            foreach (var item in order.OrderDetails)
            {
                var it = new
                {
                    SKU = item.SkuCode,
                    num = item.Quantity
                };
                od.orderItem.Add(it);
            }
            data.orders.Add(od);

            return JsonConvert.SerializeObject(data);
        }
    }
}
