/*
 * Talks to the STGJ carrier's API: it builds order, query, channel and label requests as JSON,
 * posts them through RequestClient, which adds signature headers to every call, and converts the
 * replies to SDK result types. All endpoints are built from the static CompanyInfo service URIs,
 * so CompanyInfo must be assigned before any call. A reply code of "0" means success. Submit and
 * refresh turn failures into results with IsSuccess false, print reports carrier errors the same
 * way, and channel listing throws. A rejected submit also posts cancelOrder for the package number
 * before returning.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.STGJ
{
    public static class STGJSystem
    {
        /// <summary>
        /// 物流公司配置信息
        /// </summary>
        public static ILogisticsCompanyInfo CompanyInfo;
        public const string apiKey = "YOUR_API_KEY";
        public const string apiSecret = "YOUR_API_SECRET";
        public const string erpCompanyCode = "YOUR_ERP_COMPANY_CODE";
        /// <summary>
        /// The body is built outside the try, so errors while building it, such as a missing
        /// SenderAddress, propagate to the caller.
        /// </summary>
        public static IResponseSubResult GetSubmitData(ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            var Json = JsonDatas(data.ChannelCode, data.OrderInfo, data.ConfigInfo);
            try
            {
                var apiResult = RequestClient(AuthInfo, CompanyInfo.Service.SubmitUri + "createOrder", Json);
                CompanyInfoHelper.LogAsyncObjData(data,Json, apiResult);
                var jsonObject = JObject.Parse(apiResult);
                // A code of "0" means accepted; trackingNo and orderNo are read from the data
                // object, and orderNo is reused as both RefreshNo and PrintNo.
                if (jsonObject["code"].Value<string>().Equals("0"))
                {
                    var trackingNo = jsonObject["data"].Value<string>("trackingNo");
                    var orderNo = jsonObject["data"].Value<string>("orderNo");
                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = true, TrackingNo = trackingNo, RefreshNo = orderNo, PrintNo = orderNo };
                }
                else
                {
                    // Posts cancelOrder with the package number as orderNo, the same value sent as
                    // customerOrderNo, and discards its reply. If this call throws, the catch
                    // below replaces the carrier's code and message with the exception message.
                    RequestClient(AuthInfo, CompanyInfo.Service.SubmitUri + "cancelOrder", "{\"orderNo\":\"" + data.OrderInfo.PackageNumber + "\"}");
                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = string.Format("{0}:{1}", jsonObject["code"].Value<string>(), jsonObject.Value<string>("message")) };
                }
            }
            catch (Exception ex)
            {
                return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = ex.Message };
            }
        }
        /// <summary>
        /// Unlike the DQKJ builder, each line adds DeclareWeight / 1000 once, whatever its
        /// Quantity, and price is the unit DeclareValue. A line with weight 500 and quantity 3 adds
        /// 0.5 to goodWeight.
        /// </summary>
        private static string JsonDatas(string channelCode, OrderInfo order, List<ConfigInfo> configs)
        {
            var declareWeight = (double)0.0;
            var quantity = 0;
            var details = new ArrayList();
            foreach (var item in order.OrderDetails)
            {
                declareWeight += (double)(item.DeclareWeight) / 1000;
                quantity += item.Quantity;
                // Every line is declared with the fixed material value and USD currency, and the
                // HS code travels as productCategoryCode.
                var detail = new
                {
                    productName = item.TradeNameEn,
                    productCode = item.SkuCode,
                    chineseName = item.TradeNameCn,
                    qty = item.Quantity,
                    material = "无",
                    weight = (double)(item.DeclareWeight) / 1000,
                    price = item.DeclareValue,
                    currencyCode = "USD",
                    productCategoryCode = item.HsCode //新增 HS编码
                };
                details.Add(detail);
            }
            // Sender fields come from order.SenderAddress, so a null SenderAddress throws here.
            // batteryFlag is "Y" when any line is a pure or lithium battery, because Max over
            // booleans returns true if any is true. Max throws when the order has no lines.
            var json = new
            {
                customerOrderNo = order.PackageNumber,
                orderNo = order.TrackingNo,
                channelCode = channelCode,
                sender = new
                {
                    contact = order.SenderAddress.Name,
                    contactAddress = order.SenderAddress.FullAddress,
                    contactProvince = order.SenderAddress.Province,
                    contactCity = order.SenderAddress.City,
                    contactCountryCode = order.SenderAddress.CountryCode,
                    contactPostCode = order.SenderAddress.PostCode,
                    contactPhone = order.SenderAddress.PhoneOrTel,
                    contactEmail = order.SenderAddress.Email
                },
                goodType = CompanyInfoConfig.TryGetValue(configs, "packageType"),
                goodWeight = declareWeight,
                batteryFlag = order.OrderDetails.Max(c => c.IsPureBattery || c.IsLithiumBattery) ? "Y" : "N",
                receive = new
                {
                    contact = order.Contact,
                    contactCountryCode = order.CountryCode,
                    contactProvince = order.Province,
                    contactCity = order.City,
                    contactAddress = order.Address,
                    contactPhone = order.PhoneOrTel,
                    contactPostCode = order.PostCode
                },
                goodsList = details
            };
            return JsonConvert.SerializeObject(json);
        }

        /// <summary>
        /// Success needs code "0" and an empty or missing message. The transportNo of the first
        /// element of the data array becomes the tracking number, and an empty array throws into
        /// the catch below.
        /// </summary>
        public static IResponseRefreshResult GetRefreshData(ILogisticsAuthInfo AuthInfo, IRequestRefreshData data)
        {
            try
            {
                var apiResult = RequestClient(AuthInfo, CompanyInfo.Service.SubmitUri + "findOrder", "{\"orderNo\":\"" + data.RefreshNo + "\"}");
                var jsonObject = JObject.Parse(apiResult);
                if (jsonObject["code"].Value<string>().Equals("0") && string.IsNullOrWhiteSpace(jsonObject.Value<string>("message")))
                {
                    var trackingNo = jsonObject["data"].Value<JArray>()[0].Value<string>("transportNo");
                    return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode) { IsSuccess = true, TrackingNo = trackingNo, RefreshNo = data.RefreshNo }; ;
                }
                return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = string.Format("{0}:{1}", jsonObject["code"].Value<string>(), jsonObject.Value<string>("message")) };
            }
            catch (Exception ex)
            {
                return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = ex.Message };
            }
        }
        /// <summary>
        /// Posts an empty JSON object, "{}", which is also the text that gets signed. Any reply
        /// other than code "0" with no message throws an Exception joining code and message.
        /// </summary>
        public static List<JsonChannel> GetLogisticsChannels(ILogisticsAuthInfo AuthInfo)
        {
            var apiResult = RequestClient(AuthInfo, CompanyInfo.Service.QueryChannelUri + "getTransportWayList", new JObject().ToString());

            var jcs = new List<JsonChannel>();
            var jsonObject = JObject.Parse(apiResult);
            if (jsonObject.Value<string>("code").Equals("0") && string.IsNullOrWhiteSpace(jsonObject.Value<string>("message")))
            {
                var channels = jsonObject.Value<JArray>("data");
                foreach (var item in channels)
                {
                    var jc = new JsonChannel { Code = item.Value<string>("channelCode"), Title = item.Value<string>("channelName") };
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
        /// Joins every print number from every PrintDatas entry with commas into documentIdList. A
        /// JSON-array reply is read as per-document results, and any other reply is parsed as an
        /// error object. Only the first array element decides the result, and an empty array gives
        /// the fixed error message at the end.
        /// </summary>
        public static IResponsePrintResult GetPrintResult(ILogisticsAuthInfo AuthInfo, IRequestPrintData data)
        {
            var json = JsonConvert.SerializeObject(new { documentIdList = string.Join(",", data.PrintDatas?.SelectMany(p => p.PrintNos)), printType = "" });
            var appresult = RequestClient(AuthInfo, CompanyInfo.Service.PrintUri + "getOrderLabelUrl", json);
            JArray jsonArray = null;
            try
            {
                jsonArray = JArray.Parse(appresult);
            }
            catch
            {
                // If the reply is neither an array nor an object, this second parse throws out of
                // the method.
                var jsonObj = JObject.Parse(appresult);
                return new ResponsePrintResult() { IsSuccess = false, ErrorMessages = jsonObj.Value<string>("code") + ":" + jsonObj.Value<string>("message") };
            }
            foreach (var item in jsonArray)
            {
                if (item.Value<string>("code").Equals("0"))
                {
                    return new ResponsePrintResult() { IsSuccess = true, Url = item.Value<string>("url") };
                }
                return new ResponsePrintResult() { IsSuccess = false, ErrorMessages = item.Value<string>("code") + ":" + item.Value<string>("message") };
            }
            return new ResponsePrintResult() { IsSuccess = false, ErrorMessages = "请求申通打印接口，返回空数组" };
        }

        /// <summary>
        /// Each call carries apiKey, userToken (the auth info's UserToken entry), timeStamp,
        /// erpCompanyCode and version headers. The signature is the MD5 hex of the body followed by
        /// apiKey, apiSecret and the timestamp text, so the body "{}" is signed as the hash of "{}"
        /// with those three strings appended.
        /// </summary>
        public static string RequestClient(ILogisticsAuthInfo AuthInfo, string InterfaceName, string Json)
        {
            using (WebClient web = new NewWebClient(10000))
            {
                // Formatted once so the signed value and the timeStamp header are exactly the same
                // text; formatting it twice could fall on different seconds.
                var timeStamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                web.Headers["Content-Type"] = "application/json;charset=UTF-8";
                web.Headers["apiKey"] = STGJSystem.apiKey;
                web.Headers["signature"] = STGJSystem.Md5Convert(Json + STGJSystem.apiKey + STGJSystem.apiSecret + timeStamp);
                web.Headers["userToken"] = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "UserToken");
                web.Headers["timeStamp"] = timeStamp;
                web.Headers["erpCompanyCode"] = STGJSystem.erpCompanyCode;
                web.Headers["version"] = "1.0";
                return System.Text.Encoding.UTF8.GetString(web.UploadData(InterfaceName, System.Text.Encoding.UTF8.GetBytes(Json)));
            }
        }
        /// <summary>
        /// Produces a 32-character lowercase hex string of the MD5 hash of the UTF-8 bytes.
        /// RequestClient uses it for the signature header.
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
