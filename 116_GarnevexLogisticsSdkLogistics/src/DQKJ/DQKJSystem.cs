/*
 * Builds the DQKJ carrier's JSON requests, posts them over HTTP and maps the replies into the
 * SDK's submit, refresh, channel and print result types. Submit and refresh serialize an anonymous
 * object carrying user_code and token from the auth info. They post it to
 * CompanyInfo.Service.SubmitUri plus an action name and read status or code fields from the parsed
 * JObject reply. Transport and parse errors become failed results, while channel listing throws on
 * a non-success reply. Printing makes no request and only composes a label URL. Submit, refresh
 * and print read the static CompanyInfo, which must be assigned before they run.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.DQKJ
{
    public static class DQKJSystem
    {
        /// <summary>
        /// 物流公司配置信息
        /// </summary>
        public static ILogisticsCompanyInfo CompanyInfo;
        public const string apiKey = "YOUR_API_KEY";
        public const string apiSecret = "YOUR_API_SECRET";
        public const string erpCompanyCode = "YOUR_ERP_COMPANY_CODE";
        /// <summary>
        /// The body is built before the try block, so an exception while building it, such as an
        /// order with no lines, reaches the caller instead of becoming a failed result.
        /// </summary>
        public static IResponseSubResult GetSubmitData(ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            var Json = JsonDatas(AuthInfo, data.ChannelCode, data.OrderInfo, data.ConfigInfo);
            try
            {
                var apiResult = RequestClient(CompanyInfo.Service.SubmitUri + "create", Json);
               
                // Logs the request body and the raw reply before parsing, so the log keeps the
                // reply even when parsing fails.
                CompanyInfoHelper.LogAsyncObjData(data, Json, apiResult);
                var jsonObject = JObject.Parse(apiResult);
                // The top-level status covers the whole request. The per-package result sits under
                // data, keyed by the package number that was sent as sender_mailbox_no, which is
                // why the lookup uses OrderInfo.PackageNumber.
                if (jsonObject["status"].Value<string>().Equals("success"))
                {
                    var idata = jsonObject["data"].Value<JObject>();
                    var subdata = idata.Value<JObject>(data.OrderInfo.PackageNumber);
                    if (subdata["status"].Value<string>().Equals("success"))
                    {
                        var trackingNo = subdata.Value<string>("tracking_number");
                        var orderNo = subdata.Value<string>("order_number");
                        var linkUrl = subdata.Value<string>("label_url");
                        // The carrier's order_number serves as both RefreshNo and PrintNo; later
                        // it becomes the order_number sent to get-order-info and the one placed in
                        // the label URL.
                        return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = true, TrackingNo = trackingNo, RefreshNo = orderNo, PrintNo = orderNo };
                    }
                    else
                    {
                        // The message joins the package status and msg with a colon, so a status
                        // of "fail" with msg "bad zip" yields "fail:bad zip".
                        return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                        {
                            IsSuccess = false,
                            ErrorMessages =
                                string.Format("{0}:{1}", subdata["status"].Value<string>(), subdata.Value<string>("msg"))
                        };
                    }
                }
                else
                {
                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = string.Format("{0}:{1}", jsonObject["status"].Value<string>(), jsonObject.Value<string>("msg")) };
                }
            }
            catch (Exception ex)
            {
                // Any exception from the request, the parse or a missing key that leaves a lookup
                // null and is then dereferenced ends here as the exception message in a failed
                // result.
                return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = ex.Message };
            }
        }
        /// <summary>
        /// Folds all order lines into one package. Each line adds DeclareWeight / 1000 × Quantity
        /// to pack_weight and Quantity × DeclareValue to the package declare_value. Example: lines
        /// (weight 250, qty 2, value 3) and (weight 100, qty 1, value 5) give pack_weight 0.25×2 +
        /// 0.1×1 = 0.6 and declare_value 6 + 5 = 11.
        /// </summary>
        private static string JsonDatas(ILogisticsAuthInfo AuthInfo, string channelCode, OrderInfo order, List<ConfigInfo> configs)
        {
            var declareWeight = (double)0.0;
            var quantity = 0;
            decimal decimalware = 0;
            var details = new ArrayList();
            foreach (var item in order.OrderDetails)
            {
                declareWeight += (double)(item.DeclareWeight) / 1000 * (double)item.Quantity;
                quantity += item.Quantity;
                var detail = new
                {
                    product_name = Encode(item.TradeNameEn),
                    product_code = item.SkuCode,
                    chinese_name = item.TradeNameCn,
                    declare_quantity = item.Quantity,
                    declare_value = item.Quantity * item.DeclareValue,
                    hs_code = item.HsCode,//新增字段
                };
                decimalware = decimalware + detail.declare_value;
                details.Add(detail);
            }
            var goodsList = new ArrayList();
            // The request's data field is a list holding this single package. Dimensions and
            // housenumber are read from the per-order config entries by key. package_marking takes
            // the first line's LinkUrl, so First throws on an order with no lines.
            var goodsArr = new
            {
                sender_mailbox_no = order.PackageNumber,//用END插件为单号 EMS插件为客户单号(不能大于30位)
                end_mailbox_no = order.TrackingNo,//用END插件为客户单号 EMS插件为跟踪单号(不能大于30位)
                ship_channel_code = channelCode,
                declare_value = decimalware,
                pack_weight = declareWeight,
                length = CompanyInfoConfig.TryGetValue(configs, "length"),
                width = CompanyInfoConfig.TryGetValue(configs, "width"),
                height = CompanyInfoConfig.TryGetValue(configs, "height"),

                receiver_name = Encode(order.Contact),//收件人姓名
                housenumber = CompanyInfoConfig.TryGetValue(configs, "housenumber"),//门牌号
                receiver_tax_no = order.TaxId,//身份证或税收编号
                receiver_ioss = order.IossNumber,//Ioss税号
                receiver_address_1 = Encode(order.Address1),//收件人街道信息一
                receiver_address_2 = Encode(order.Address2),//收件人街道信息二
                receiver_country_code = CountryCodeTransformation(order.CountryCode),//收件人国家二字码
                receiver_state = Encode(order.Province),//州
                receiver_city = Encode(order.City),//收件人城市
                receiver_zip_code = Encode(order.PostCode),//收件人邮编
                receiver_tel = Encode(order.PhoneOrTel),//收件人电话
                package_marking = order.OrderDetails.First().LinkUrl,//包裹备注
                goods = details,//产品信息
            };
            goodsList.Add(goodsArr);
            var json = new
            {
                user_code = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "user_code"),
                token = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "token"),
                data = goodsList,
            };
            return JsonConvert.SerializeObject(json);
        }

        /// <summary>
        /// Success is a code of "200", after which data.tracking_number is returned with the
        /// RefreshNo passed in. The failure message is built from the status and msg fields rather
        /// than from code.
        /// </summary>
        public static IResponseRefreshResult GetRefreshData(ILogisticsAuthInfo AuthInfo, IRequestRefreshData data)
        {
            try
            {
                // Built inside the try, unlike submit, so errors while building the body also
                // become failed results.
                var Json = JsonTrackingDatas( AuthInfo, data);
                var apiResult = RequestClient(CompanyInfo.Service.SubmitUri + "get-order-info", Json);
                var jsonObject = JObject.Parse(apiResult);
                if (jsonObject["code"].Value<string>().Equals("200"))
                {
                    var trackingNo = jsonObject["data"].Value<JObject>().Value<string>("tracking_number");
                    return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode) { IsSuccess = true, TrackingNo = trackingNo, RefreshNo = data.RefreshNo }; ;
                }
                return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = string.Format("{0}:{1}", jsonObject["status"].Value<string>(), jsonObject.Value<string>("msg")) };
            }
            catch (Exception ex)
            {
                return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = ex.Message };
            }
        }
        private static string JsonTrackingDatas(ILogisticsAuthInfo AuthInfo, IRequestRefreshData data)
        {
            var json = new
            {
                user_code = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "user_code"),
                token = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "token"),
                order_number = data.RefreshNo,
            };
            return JsonConvert.SerializeObject(json);
        }

        /// <summary>
        /// Uses the info argument rather than the static CompanyInfo and fetches QueryChannelUri +
        /// "get-channel" through RequestLogisticsInfo.HttpWebClient with no header data. On a
        /// non-success status it throws an Exception whose message is the code and message joined
        /// by a colon.
        /// </summary>
        public static List<JsonChannel> GetLogisticsChannels(ILogisticsCompanyInfo info)
        {
            var apiResult = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(info.Service.QueryChannelUri + "get-channel", (RequestHeadData)null));
            var jcs = new List<JsonChannel>();
            var jsonObject = JObject.Parse(apiResult);
            if (jsonObject.Value<string>("status").Equals("success"))
            {
                var channels = jsonObject.Value<JArray>("data");
                foreach (var item in channels)
                {
                    // Each data element maps ship_channel_code to Code and ship_channel_name to
                    // Title.
                    var jc = new JsonChannel { Code = item.Value<string>("ship_channel_code"), Title = item.Value<string>("ship_channel_name") };
                    jcs.Add(jc);
                }
                return jcs;
            }
            else
            {
                throw new Exception(jsonObject.Value<string>("code") + ":" + jsonObject.Value<string>("message"));
            }
        }

        /// <summary>
        /// Makes no HTTP call and always reports success. The URL uses only the first print number
        /// of the first PrintDatas entry, so print number X123 gives PrintUri +
        /// "?order_number=X123&amp;file_type=pdf"; any other numbers are ignored.
        /// </summary>
        public static IResponsePrintResult GetPrintResult(IRequestPrintData data)
        {
            var result = new ResponsePrintResult();

            var linkUrl = CompanyInfo.Service.PrintUri + "?order_number=" + data.PrintDatas[0].PrintNos[0].ToString() + "&file_type=pdf";
             result = new ResponsePrintResult() { IsSuccess = true, Url = linkUrl };
            CompanyInfoHelper.LogAsyncObjData(data, "", result);
            return result;
        }

        /// <summary>
        /// Sends the JSON as UTF-8 bytes and decodes the reply as UTF-8. WebClient.UploadData posts
        /// by default and throws WebException on an HTTP error status, which the submit and refresh
        /// catch blocks turn into failed results.
        /// </summary>
        public static string RequestClient(string InterfaceName, string Json)
        {
            using (var web = new WebClient())
            {
                web.Headers["Content-Type"] = "application/json;charset=UTF-8";
                return Encoding.UTF8.GetString(web.UploadData(InterfaceName, Encoding.UTF8.GetBytes(Json)));
            }
        }

        /// <summary>
        /// Replaces each ampersand with a space, so "A&amp;B" becomes "A B". Null or
        /// whitespace-only text is returned unchanged.
        /// </summary>
        private static string Encode(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return text;
            return text.Replace("&", " ");
        }
        /// <summary>
        /// Maps UK to GB and SRB to RS. Every other value, including null or blank text, passes
        /// through unchanged.
        /// </summary>
        private static string CountryCodeTransformation(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return text;
            switch (text)
            {
                case "UK":
                    return "GB";
                case "SRB":
                    return "RS";
                default:
                    return text;
            }
        }
        /// <summary>
        /// Hashes the UTF-8 bytes with MD5 and writes each byte as two lowercase hex digits, giving
        /// a 32-character string.
        /// </summary>
        public static string Md5Convert(string ConvertString)
        {
            var content = ConvertString;
            var md5result = "";
            var data = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(content));
            for (var i = 0; i < data.Length; i++)
            {
                md5result += data[i].ToString("x2");
            }
            return md5result;
        }
    }
}
