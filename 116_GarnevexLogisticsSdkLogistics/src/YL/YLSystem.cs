/*
 * Wraps a second carrier's gateway, whose requests are signed GET calls carrying a JSON
 * biz_content. Its replies are wrapped in an object named after the method, with code 10000 on
 * success. GetSubmitData and GetLogisticsChannels build a body and send it through RequestClient,
 * which signs the sorted parameters with the XML RSA key via RSAEncrypt and Sign. They then map
 * the reply onto SDK result types. Both read URIs from the static CompanyInfo, which must be
 * assigned before either is called. GetPrintResult makes no request and returns the URL already
 * held in the print data.
 */
using DeclareItem = System.ValueTuple<string, string, int, int, int, string, string>;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace Garnevex.Logistics.Sdk.Logistics.YL
{
    public static class YLSystem
    {
        /// <summary>
        /// Shared by every call; GetSubmitData and GetLogisticsChannels dereference its Service
        /// URIs.
        /// </summary>
        public static ILogisticsCompanyInfo CompanyInfo;
        /// <summary>
        /// Sent as app_id in the query and also included in the signed string.
        /// </summary>
        public const string appid = "YOUR_APP_ID";

        public const string privateKey =
            "YOUR_PRIVATE_KEY";

        /// <summary>
        /// XML-format RSA key that Sign imports and signs with.
        /// </summary>
        public const string netkey =
            "YOUR_RSA_PRIVATE_KEY_XML";
        /// <summary>
        /// Network errors, JSON parsing errors, missing fields and non-10000 codes all come back as
        /// a failed result instead of being thrown. The exchange is logged only after the request
        /// has returned.
        /// </summary>
        public static IResponseSubResult GetSubmitData(ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            string json = JsonDatas(AuthInfo, data.ChannelCode, data.OrderInfo, data.ConfigInfo);
            try
            {
                string ret = RequestClient(CompanyInfo.Service.SubmitUri, "spl.order.create", json);
                CompanyInfoHelper.LogAsyncObjData(data, json, ret);
                JObject retObj = JObject.Parse(ret)
                    .Value<JObject>("spl_order_create_response");
                // On success the label barcode becomes the tracking number, and the label URL
                // fills both RefreshNo and PrintNo.
                if (retObj["code"].Value<string>().Equals("10000"))
                {
                    JObject label = retObj["pickingLabel"].Value<JObject>();
                    string barcode = label["barcode"].Value<string>();
                    string url = label["labelUrl"].Value<string>();
                    ResponseSubResult subResult = new ResponseSubResult(data.CompanyCode, data.ChannelCode);
                    subResult.IsSuccess = true;
                    subResult.TrackingNo = barcode;
                    subResult.RefreshNo = url;
                    subResult.PrintNo = url;
                    return subResult;
                }
                else
                {
                    ResponseSubResult subResult = new ResponseSubResult(data.CompanyCode, data.ChannelCode);
                    subResult.IsSuccess = false;
                    // The error text joins msg and sub_msg with a single space.
                    subResult.ErrorMessages = retObj["msg"].Value<string>() + " " + retObj["sub_msg"].Value<string>();
                    return subResult;

                }
            }
            catch (Exception ex)
            {
                ResponseSubResult subResult = new ResponseSubResult(data.CompanyCode, data.ChannelCode);
                subResult.IsSuccess = false;
                subResult.ErrorMessages = ex.Message;
                return subResult;
            }
        }
        /// <summary>
        /// Builds the biz_content JSON. The total weight is summed across lines as a double, while
        /// each declared item carries its weight cast to int. A line weighing 250.7 is therefore
        /// sent as 250 on the item but counts in full toward the total.
        /// </summary>
        static string JsonDatas(ILogisticsAuthInfo AuthInfo, string channelCode, OrderInfo order,
            List<ConfigInfo> configs)
        {
            double weight = 0;
            int count = 0;

            // An empty option value is replaced by "00" in the body below.
            var returnOption = CompanyInfoConfig.TryGetValue(configs, "returnOption");
            var tariffPrePay = CompanyInfoConfig.TryGetValue(configs, "tariffPrePay");
            var insuranceOption = CompanyInfoConfig.TryGetValue(configs, "insuranceOption");
            var coverage = CompanyInfoConfig.TryGetValue(configs, "coverage");
            // Collects one DeclareItem per detail: English and Chinese names, quantity, value in
            // hundredths, weight, currency and SKU, serialized as Item1 to Item7.
            ArrayList arr = new ArrayList();
            foreach (var item in order.OrderDetails)
            {
                // Fractional weights are kept per unit: 1.8 x 3 gives 5.4.
                weight += (double)item.DeclareWeight * item.Quantity;
                count += item.Quantity;


                // The value is scaled before the cast, so a declared value of 12.99 is sent as 1299.
                DeclareItem childJObj = (item.TradeNameEn, item.TradeNameCn, item.Quantity, (int)(item.DeclareValue * 100), (int)item.DeclareWeight, "USD", item.SkuCode);
                arr.Add(childJObj);
            }

            // The eighteen elements serialize as Item1 to Item7, then Rest with the next seven,
            // then Rest.Rest with the last four, ending with the two address tuples and the item
            // array. Element order therefore defines every key. A blank company name falls back to
            // the contact name.
            string json = JsonConvert.SerializeObject(
                ("ZZ01",
                    order.PackageNumber,
                    CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "customerCode"),
                    channelCode,
                    CompanyInfoConfig.TryGetValue(configs, "length"),
                    CompanyInfoConfig.TryGetValue(configs, "width"),
                    CompanyInfoConfig.TryGetValue(configs, "height"),
                    weight,
                    1,
                    "04",
                    returnOption == "" ? "00" : returnOption,
                    tariffPrePay == "" ? "00" : tariffPrePay,
                    insuranceOption == "" ? "00" : insuranceOption,
                    CompanyInfoConfig.TryGetValue(configs, "coverage"),
                    "PC",
                    (order.CountryCode,
                        order.TaxId,
                        order.Contact,
                        order.Contact,
                        order.CompanyName == "" ? order.Contact : order.CompanyName,
                        order.Address1,
                        order.Address2,
                        order.City,
                        order.Province,
                        order.PostCode,
                        order.PhoneOrTel
                    ),
                    (
                        order.CountryCode,
                        order.Contact,
                        order.Contact,
                        order.Address1,
                        order.Address2,
                        order.City,
                        order.Province,
                        order.PostCode,
                        order.PhoneOrTel
                    ),
                arr)
            );
            return json;
        }
        public static IResponseRefreshResult GetRefreshData(IRequestRefreshData data)
        {
            return null;
        }

        /// <summary>
        /// The body is a one-element tuple, {Item1: customerCode}. Unlike submission, a non-10000
        /// code throws with msg and sub_msg, and network or parse errors propagate to the caller.
        /// </summary>
        public static List<JsonChannel> GetLogisticsChannels(ILogisticsAuthInfo AuthInfo)
        {
            string json = JsonConvert.SerializeObject(new ValueTuple<string>(CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "customerCode")));
            string res = RequestClient(CompanyInfo.Service.QueryChannelUri, "spl.line.query", json);
            List<JsonChannel> logisticsChannels = new List<JsonChannel>();
            JObject retObj = JObject.Parse(res)
                .Value<JObject>("spl_line_query_response");
            if (retObj.Value<string>("code").Equals("10000"))
            {
                foreach (var item in retObj["lineList"].Value<JArray>())
                {
                    JsonChannel sear = new JsonChannel();
                    sear.Code = item.Value<string>("lineCode");
                    sear.Title = item.Value<string>("lineName");
                    logisticsChannels.Add(sear);
                }
                return logisticsChannels;
            }
            else
            {
                throw new Exception(retObj["msg"].Value<string>() + " " + retObj["sub_msg"].Value<string>());
            }
        }

        public static IResponsePrintResult GetPrintResult(IRequestPrintData data)
        {
            // Reads the first print number of the first print data as a URL. An empty collection
            // at either level throws here, while a blank value yields a failed result.
            string url = data.PrintDatas[0].PrintNos[0];
            if (String.IsNullOrWhiteSpace(url))
            {
                ResponsePrintResult PrintResult = new ResponsePrintResult();
                PrintResult.IsSuccess = false;
                PrintResult.ErrorMessages = "平台无返回面单";
                return PrintResult;
            }
            else
            {
                ResponsePrintResult PrintResult = new ResponsePrintResult();
                PrintResult.IsSuccess = true;
                PrintResult.Url = url;
                return PrintResult;
            }
        }
        /// <summary>
        /// InterfaceName is the base URL. The signed string lists the eight parameters in
        /// alphabetical key order with raw, unencoded values. The same values are then URL-encoded
        /// into the query, where order does not matter. Any literal such as format, version or
        /// charset has to change in both format strings together.
        /// </summary>
        public static string RequestClient(string InterfaceName, string method, string body)
        {
            using (WebClient MyWebClient = new WebClient())
            {
                // Local time, captured once so the signed and the sent timestamp are identical.
                string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                string sign = RSAEncrypt(string.Format
                    ("app_id={0}&biz_content={1}&charset={2}&format={3}&method={4}&sign_type={5}&timestamp={6}&version={7}",
                        appid, body, "UTF-8", "json", method, "RSA2", timestamp, "1.0"));

                // Encoding happens after signing because the signature covers the raw values.
                body = HttpUtility.UrlEncode(body);
                timestamp = HttpUtility.UrlEncode(timestamp);
                sign = HttpUtility.UrlEncode(sign);
                string parameters = string.Format
                    ("charset={0}&biz_content={1}&method={2}&format={3}&sign={4}&app_id={5}&sign_type={6}&version={7}&timestamp={8}",
                        "UTF-8", body, method, "json", sign, appid, "RSA2", "1.0", timestamp);


                // Everything travels in the query string of a GET made by DownloadData; the reply
                // is decoded as UTF-8.
                string url = string.Format("{0}?&{1}", InterfaceName, parameters);

                string ret = Encoding.UTF8.GetString(MyWebClient.DownloadData(url));
                return ret;
            }
        }


        /// <summary>
        /// Returns the Base64 signature produced by Sign, not ciphertext.
        /// </summary>
        public static string RSAEncrypt(string content)
        {
            return Sign(content, privateKey);
        }

        /// <summary>
        /// Imports the XML key held in netkey and signs the UTF-8 bytes of the content with
        /// SHA-256. RSACryptoServiceProvider.SignData applies PKCS#1 v1.5 padding, and the result
        /// is Base64-encoded.
        /// </summary>
        public static string Sign(string contentForSign, string privateKey)
        {
            string pXml = netkey;
            var rsaCsp = new RSACryptoServiceProvider();
            rsaCsp.FromXmlString(pXml);
            RSACryptoServiceProvider objRsa = new RSACryptoServiceProvider();
            var rsaParams = rsaCsp.ExportParameters(true);
            objRsa.ImportParameters(rsaParams);
            using (var sha256Csp = new SHA256CryptoServiceProvider())
            {
                byte[] signedBytes = rsaCsp.SignData(Encoding.UTF8.GetBytes(contentForSign), sha256Csp);
                return Convert.ToBase64String(signedBytes);
            }
        }
    }
}
