/*
 * Talks to a carrier web service to create orders, look orders up, and list warehouses and
 * shipping methods. Each public call builds a JSON payload and wraps it with CreatePostData using
 * the appKey and AccountToken from the auth info. It posts the result through
 * RequestLogisticsInfo.HttpWebClient, loads the reply as XML, and parses the reply's inner text as
 * JSON whose "ask" field decides success. ResultError turns failure replies into messages. Callers
 * share the static CompanyInfo field, which must be assigned first because it supplies the submit
 * and query URIs and the company code that shapes item lines.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.Imlb2c
{
    public static class Imlb2cSystem
    {
        /// <summary>
        /// Shared by every caller of this static class and read for Service.SubmitUri,
        /// Service.QueryUri and Code, so a null value makes every request method fail.
        /// </summary>
        public static ILogisticsCompanyInfo CompanyInfo;
        
        /// <summary>
        /// 提交订单
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static IResponseSubResult GetSubmitData(ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            // Counts failed attempts so that an exception whose message contains "404" is retried
            // exactly once: the first failure sets trycount to 1 and loops, and the second sets it
            // to 2 and returns the error.
            int trycount = 0;
            while (true)
            {
                try
                {
                    var headData = new RequestHeadData() { ContentType = "text/xml; charset=utf-8" };
                    var order = data.OrderInfo;
                    var jsonData = GetSystemJsonData(data.ChannelCode, order, data.ConfigInfo);
                    // createorder is the remote method name, and the serialized order JSON becomes
                    // its content.
                    string postContent = CreatePostData(AuthInfo, "createorder", jsonData);
                    
                    string postResult = UTF8Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.SubmitUri, headData, postContent));

                    // The request and raw reply go to the logger before any parsing, so even a
                    // reply that fails to parse reaches it.
                    CompanyInfoHelper.LogAsyncObjData(data, postContent, postResult);
                    if (!string.IsNullOrWhiteSpace(postResult))
                    {
                        XmlDocument xd = new XmlDocument();
                        // With XmlResolver set to null, LoadXml does not resolve external DTDs or
                        // entities named in the reply.
                        xd.XmlResolver = null;
                        xd.LoadXml(postResult);
                        // The carrier's JSON arrives as the text content of the XML reply, so
                        // InnerText is parsed rather than any one element.
                        var jo = JObject.Parse(xd.InnerText);
                        if (jo.Value<string>("ask").Equals("Success"))
                        {
                            // On success, order_code is stored as RefreshNo, which GetRefreshData
                            // later sends back to look up the order.
                            string refreshNo = jo.Value<string>("order_code");
                            string trackingNo = jo.Value<string>("tracking_no");
                            return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = true, TrackingNo = trackingNo, RefreshNo = refreshNo };
                        }
                        else
                        {
                            string msg, code;
                            ResultError(jo, out msg, out code);
                            // Error text and code are URL-decoded here, unlike the message thrown
                            // by GetJarray.
                            return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = HttpUtility.UrlDecode(msg), ErrorCode = HttpUtility.UrlDecode(code) };
                        }
                    }
                    // Reached only when the reply body is empty or whitespace.
                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = "订单提交异常" };
                }
                catch (Exception e)
                {
                    trycount++;
                    if (e.Message.Contains("404") && trycount < 2) continue;
                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = e.Message };
                }
            }
        }
        /// <summary>
        /// 获取订单确认结果
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static IResponseRefreshResult GetRefreshData(ILogisticsAuthInfo AuthInfo, IRequestRefreshData data)
        {
            try
            {
                var headData = new RequestHeadData() { ContentType = "text/xml; charset=utf-8" };

                // Builds the one-field payload {"order_code":"..."} from the RefreshNo saved at
                // submit time.
                string jsonData = "{" + string.Format("\"order_code\":\"{0}\"", data.RefreshNo) + "}";
                string postContent = CreatePostData(AuthInfo, "getOrderByCode", jsonData);

                string postResult = UTF8Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.QueryUri, headData, postContent));
                CompanyInfoHelper.LogAsyncObjData(data, postContent, postResult);
                if (!string.IsNullOrWhiteSpace(postResult))
                {
                    XmlDocument xd = new XmlDocument();
                    xd.XmlResolver = null;
                    xd.LoadXml(postResult);
                    var jo = JObject.Parse(xd.InnerText);
                    if (jo.Value<string>("ask").Equals("Success"))
                    {
                        // Unlike the createorder reply, the getOrderByCode reply nests order_code
                        // and tracking_no inside a data object.
                        var jd = jo.Value<JObject>("data");
                        string refreshNo = jd.Value<string>("order_code");
                        string trackingNo = jd.Value<string>("tracking_no");
                        return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode) { IsSuccess = true, TrackingNo = trackingNo, RefreshNo = refreshNo };
                    }
                    else
                    {
                        string msg, code;
                        ResultError(jo, out msg, out code);
                        return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = HttpUtility.UrlDecode(msg), ErrorCode = HttpUtility.UrlDecode(code) };
                    }
                }
                return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = "订单更新异常" };
            }
            catch (Exception e)
            {
                // No retry here: any exception, a 404 included, becomes a failed result carrying
                // its message.
                return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode) { ErrorMessages = e.Message, IsSuccess = false };
            }
        }

        /// <summary>
        /// Returns one entry per shipping method, with Code formed as warehouse_code&amp;code so
        /// that GetSystemJsonData can later split it. Example: warehouse W1 titled Main with method
        /// EX named Express yields Code W1&amp;EX and Title Main - Express.
        /// </summary>
        public static List<JsonChannel> GetLogisticsChannels(ILogisticsAuthInfo AuthInfo)
        {
            List<JsonChannel> lst_jc = new List<JsonChannel>();

            // Warehouses are fetched first only to look up display titles, and exceptions from
            // either request reach the caller.
            var lst_wh = GetWareHouses(AuthInfo);

            JArray ja = GetJarray(AuthInfo, "getShippingMethod");
            if (ja != null && ja.Count > 0)
            {
                foreach (var jd in ja)
                {
                    string warehouse_code = jd.Value<string>("warehouse_code");
                    string name = lst_wh.FirstOrDefault(p => p.Code == warehouse_code)?.Title;
                    // When no warehouse matches, the separator is skipped and Title is just the
                    // method name.
                    if (!string.IsNullOrWhiteSpace(name)) name += " - ";

                    JsonChannel jc = new JsonChannel()
                    {
                        Code = warehouse_code + "&" + jd.Value<string>("code"),
                        Title = name + jd.Value<string>("name")
                    };
                    lst_jc.Add(jc);
                }
            }
            return lst_jc;
        }

        /// <summary>
        /// Maps each getWarehouse entry to a JsonChannel of warehouse_code and warehouse_name; a
        /// null or empty array gives an empty list.
        /// </summary>
        public static List<JsonChannel> GetWareHouses(ILogisticsAuthInfo AuthInfo)
        {
            List<JsonChannel> lst_jc = new List<JsonChannel>();

            JArray ja = GetJarray(AuthInfo, "getWarehouse");
            if (ja != null && ja.Count > 0)
            {
                foreach (var jd in ja)
                {
                    JsonChannel jc = new JsonChannel()
                    {
                        Code = jd.Value<string>("warehouse_code"),
                        Title = jd.Value<string>("warehouse_name")
                    };
                    lst_jc.Add(jc);
                }
            }
            return lst_jc;
        }
        /// <summary>
        /// Posts a method that takes no content and returns its data array. A blank reply returns
        /// null, and a reply whose ask is not Success throws an Exception carrying the cleaned
        /// error message. The reply is not logged.
        /// </summary>
        public static JArray GetJarray(ILogisticsAuthInfo AuthInfo, string method)
        {
            var headData = new RequestHeadData() { ContentType = "text/xml; charset=utf-8" };

            string postContent = CreatePostData(AuthInfo, method);

            string postResult = UTF8Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.QueryUri, headData, postContent));
            if (!string.IsNullOrWhiteSpace(postResult))
            {
                XmlDocument xd = new XmlDocument();
                xd.XmlResolver = null;
                xd.LoadXml(postResult);
                var jo = JObject.Parse(xd.InnerText);
                if (IsAskSuccess(jo))
                {
                    return jo.Value<JArray>("data");
                }
                else
                {
                    ResultError(jo, out string msg, out string code);
                    throw new Exception(msg);
                }
            }
            return null;
        }

        /// <summary>
        /// 获取各个物流公司的参数JSON
        /// </summary>
        /// <returns></returns>
        private static string GetSystemJsonData(string channelCode, OrderInfo order, List<ConfigInfo> configValues)
        {

            //获取商品列表
            ArrayList lst_sk = new ArrayList();
            // Each order line becomes one Item; for the DDY company code the item also carries the
            // declared value and HS code.
            foreach (var od in order.OrderDetails)
            {
                if ((int)CompanyInfo.Code == (int)LogisticsServiceType.DDY)
                {
                    lst_sk.Add(new { Sku = od.SkuCode, Amount = od.Quantity, DeclarePrice = od.DeclareValue, HsCode = od.HsCode });
                }
                else
                {
                    lst_sk.Add(new { Sku = od.SkuCode, Amount = od.Quantity });
                }
            }

            //设置平台类型
            string plantype = "OTHER";
            string onlineordno = string.Empty;
            if (!string.IsNullOrWhiteSpace(order.PlatformType))
            {
                // Matching ignores case. Only AliExpress orders also send OnlineOrderNo as the
                // second-line order number, and unlisted platforms stay OTHER with that number
                // empty.
                switch (order.PlatformType.ToLower())
                {
                    case "aliexpress":
                        plantype = "ALIEXPRESS";
                        onlineordno = order.OnlineOrderNo;
                        break;
                    case "ebay":
                        plantype = "EBAY";
                        break;
                    case "amazon":
                        plantype = "AMAZON";
                        break;
                }
            }

            // Blank or missing config values fall back to verify 1 and forceVerify 0.
            var verify = CompanyInfoConfig.TryGetValue(configValues, "verify");
            if (string.IsNullOrWhiteSpace(verify)) verify = "1";
            var forceVerify = CompanyInfoConfig.TryGetValue(configValues, "forceVerify");
            if (string.IsNullOrWhiteSpace(forceVerify)) forceVerify = "0";
            // Splits the warehouse&method channel code on '&' to fill Method and Warehouse_code
            // below.
            var transcode = DataConvert.OverseasChannelCodeSplit(channelCode, '&');

            var jsondata = new
            {
                Ordersn = order.PackageNumber,
                Ordertype = plantype, //AMAZON ALIEXPRESS EBAY OTHER
                Ordersn_2nd_line = onlineordno,
                Ref_order_no = order.ShopIdentity,
                Order_source_number = order.ShopIdentity,
                Method = transcode.ChannelCode,
                Warehouse_code = transcode.WarehouseCode,//SZ   CA  US  SZBONDED  GZYLY  CABONDED
                Country = order.GetCountryCode(),//CZ
                Province = order.Province,
                City = order.City,
                Address = order.Address1,
                Street = order.Address2,
                Town = "",
                Zip = order.PostCode,
                Company = "",
                Revicer = order.Contact,
                Tel = order.GetPhone(6),
                Email = order.Email,
                Note = order.OrderRemark,
                Verify_address = verify,//  0 |1          是否验证收货地址 : 1- 验证   0 - 不验证
                Force_delivery = forceVerify,//   1 | 0仓库未能审核出来的订单是否强制推送 : 1- 推送   0 - 不推送
                Item = lst_sk
            };
            return JsonConvert.SerializeObject(jsondata);
        }

        /// <summary>
        /// 创建需要POST的数据
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <param name="method"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        private static string CreatePostData(ILogisticsAuthInfo AuthInfo, string method, string content = null)
        {
            // Both credentials come from the caller's AuthInfo entries rather than from
            // CompanyInfo; WebServerHelper builds the body from them plus the method and the
            // optional content.
            var appKey = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "appKey");
            var token = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountToken");
            return WebServerHelper.CreatePostData(method, appKey, token, content);
        }
        /// <summary>
        /// Fills message and code from a failure reply. If the serialized reply contains the text
        /// Error anywhere, errCode and errMessage are read from the Error object first, with a
        /// fallback to top-level err_code and message when both are blank. Otherwise only message
        /// is read. If reading Error throws, for example when the text appears but no Error
        /// property exists, the same top-level fallback is used.
        /// </summary>
        private static void ResultError(JObject jo, out string message, out string code)
        {
            message = "";
            code = "";
            try
            {
                if (jo.ToString().Contains("Error"))
                {
                    var jd_error = jo.Value<JObject>("Error");
                    code = jd_error.Value<string>("errCode");
                    message = jd_error.Value<string>("errMessage");
                    if (string.IsNullOrWhiteSpace(code) && string.IsNullOrWhiteSpace(message))
                    {
                        code = jo.Value<string>("err_code");
                        message = jo.Value<string>("message");
                    }
                }
                else
                {
                    message = jo.Value<string>("message");
                }
            }
            catch
            {
                code = jo.Value<string>("err_code");
                message = jo.Value<string>("message");
            }
            if (!string.IsNullOrWhiteSpace(message))
            {
                // Translates the stock shortage message, then strips the listed HTML tags and
                // &nbsp; so plain text reaches the user.
                message = message.Replace("insufficient inventory(available)", "库存不足");
                message = new Regex("(\\<(span|p|div|br|strong|img)[\\s\\S]*?\\>)|(<\\/(span|p|div|strong|img)>)|&nbsp;").Replace(message, "");
            }

        }
        /// <summary>
        /// The comparison with Success is case-sensitive, and a reply with no ask field throws
        /// instead of returning false.
        /// </summary>
        public static bool IsAskSuccess(JObject jo)
        {
            return jo.Value<string>("ask").CompareTo("Success") == 0;
        }
    }
}
