/*
 * Talks to a carrier over signed HTTP. Auth trades appKey and appSecret at VerifyUri for a coid
 * and a token. GetSubmitData posts an order as JSON inside one form field, GetPrintResult asks for
 * a label URL, and GetLogisticsChannels lists channels with a GET. Request and RequestByGet share
 * one pipeline: re-authenticate, build the token header from the token and a timestamp, sign the
 * parameters with GetSign, then send them with token, sign and version headers. The server reports
 * success as result_code "0" and puts its payload under "body".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.NORDANIX
{
    /// <summary>
    /// Client for one carrier's API: every signed request first re-authenticates and, when that
    /// succeeds, overwrites AuthInfo.AuthInfo with the returned config list, so callers see coId
    /// and token change after the call.
    /// </summary>
    public class NORDANIXSystem
    {
        public ILogisticsAuthInfo AuthInfo;

        /// <summary>
        /// Supplies the VerifyUri, SubmitUri, PrintUri and QueryChannelUri endpoints.
        /// </summary>
        public ILogisticsCompanyInfo CompanyInfo;

        public NORDANIXSystem(ILogisticsAuthInfo AuthInfo, ILogisticsCompanyInfo CompanyInfo)
        {
            this.AuthInfo = AuthInfo;
            this.CompanyInfo = CompanyInfo;
        }

        public IResponseAuthResult Auth()
        {
            // 第一获取appKey，appSecret
            var appKey = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "appKey");
            var appSecret = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "appSecret");
            // appKey and appSecret are concatenated into the query string without URL encoding.
            var resbodybyte = RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.VerifyUri + "?appKey=" + appKey
                + "&appSecret=" + appSecret, new RequestHeadData() { ContentType = "application/json" });
            var retJson = Encoding.UTF8.GetString(resbodybyte);
            JObject result = JObject.Parse(retJson).Value<JObject>("body");
            if (result.Value<bool>("ack"))
            {
                // 获取coid
                var coid = result["coid"].Value<string>();
                // 获取token令牌
                var token = result["token"].Value<string>();

                // Copies every other config entry, drops any old coId and token, and appends the
                // new ones, so the list ends with exactly one of each. Identity matching is
                // case-sensitive.
                var configs = AuthInfo.AuthInfo.Where(p => p.Identity != "coId" && p.Identity != "token").Select(p => new ConfigInfo { ConfigValue = p.ConfigValue, Identity = p.Identity }).ToList();

                configs.Add(new ConfigInfo { Identity = "coId", ConfigValue = coid });
                configs.Add(new ConfigInfo { Identity = "token", ConfigValue = token });

                return new ResponseAuthResult { IsSuccess = true, ResultData = configs };
            }
            // Returns a fixed message and discards any message from the server.
            return new ResponseAuthResult { IsSuccess = false, ErrorMessages = "账号错误" };
        }

        public IResponseSubResult GetSubmitData(IRequestSubData data)
        {
            // Any exception, including a WebException from the HTTP call or a JSON parse error,
            // becomes a failed result carrying the exception message. GetPrintResult, by contrast,
            // lets exceptions propagate.
            try
            {
                var jsonData = GetSystemJsonData(data.ChannelCode, data.OrderInfo, data.ConfigInfo);

                // The whole order goes as one JSON string in form field body1. The same dictionary
                // is passed to GetSign, so that JSON is part of the signed text.
                var dict = new Dictionary<string, string> { { "body1", jsonData } };
                var retJson = Request(CompanyInfo.Service.SubmitUri, dict);

                if (!string.IsNullOrWhiteSpace(retJson))
                {
                    var retObj = JObject.Parse(retJson);
                    string msg;
                    if (retObj.Value<string>("result_code").Equals("0"))
                    {
                        // The server's refno becomes the tracking number and its orderId becomes
                        // the print number. No refresh number is set.
                        var trackingNo = retObj.Value<JObject>("body").Value<string>("refno");
                        var printNo = retObj.Value<JObject>("body").Value<string>("orderId");
                        return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = true, TrackingNo = trackingNo, PrintNo = printNo };
                    }
                    else
                    {
                        msg = string.Format("Code:{0},Message:{1}", retObj.Value<string>("result_code"), retObj.Value<string>("message"));
                        // When the message contains that server phrase, a hint about special
                        // characters is appended.
                        if (msg.IndexOf("非法请求") > -1)
                        {
                            msg += "(请检查相关信息是否有特殊字符)";
                        }
                        return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = msg };
                    }
                }
                // Reached when the reply body is empty or whitespace.
                return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = "平台返回异常" };
            }
            catch (Exception exp)
            {
                return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = exp.Message };
            }
        }

        public IResponsePrintResult GetPrintResult(IRequestPrintData data)
        {
            // Read before Request re-authenticates, so coid comes from the list as it stood on
            // entry.
            var coid = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "coId");
            var printType = CompanyInfoConfig.TryGetValue(data.ConfigInfos, "PrintType");

            // All print numbers across every PrintData are joined with commas, so [A,B] and [C]
            // give "A,B,C". The outer Join has one element and leaves that string unchanged.
            var dict = new Dictionary<string, string>
            {
                { "coid", coid },
                { "orderId", string.Join(",", new[] { string.Join(",", data.PrintDatas?.SelectMany(p => p.PrintNos)) }) },
                { "printType", printType }
            };

            var retJson = Request(CompanyInfo.Service.PrintUri, dict);

            if (!string.IsNullOrWhiteSpace(retJson))
            {
                var retObj = JObject.Parse(retJson);
                if (retObj.Value<string>("result_code").Equals("0"))
                {
                    var body = retObj["body"].Value<JObject>();
                    return new ResponsePrintResult() { IsSuccess = true, Url = body.Value<string>("labelUrl") };
                }
                return new ResponsePrintResult()
                {
                    IsSuccess = false,
                    ErrorMessages = retObj.Value<string>("message"),
                    ErrorCode = retObj.Value<string>("result_code")
                };
            }
            return new ResponsePrintResult { IsSuccess = false, ErrorMessages = "平台返回异常" };
        }

        /// <summary>
        /// Charge stays 0 when the config value is missing or does not parse. The Currency config
        /// fills both currency and postageCurrency. SenderAddress is dereferenced for every sender
        /// field, so a null sender address throws, and GetSubmitData turns that into a failed
        /// result.
        /// </summary>
        private static string GetSystemJsonData(string channelCode, OrderInfo orderInfo, List<ConfigInfo> configValues)
        {
            var address = orderInfo.SenderAddress;
            decimal charge;
            decimal.TryParse(CompanyInfoConfig.TryGetValue(configValues, "Charge"), out charge);

            var request = new
            {
                bizType = "QQZS",
                referenceNo = orderInfo.PackageNumber,
                logisticsNo = orderInfo.TrackingNo,
                productCode = channelCode,
                orderTag = 1,
                declaredWeight = orderInfo.TotalDeclareWeight / 1000,
                remark = orderInfo.OrderRemark,
                receiver = orderInfo.Contact,
                phone = orderInfo.Phone,
                tel = orderInfo.Tel,
                street = orderInfo.Address1,
                building = orderInfo.Address2,
                country = orderInfo.CountryCode,
                state = orderInfo.Province,
                city = orderInfo.City,
                postalcode = orderInfo.PostCode,
                taxno = orderInfo.TaxId,
                currency = CompanyInfoConfig.TryGetValue(configValues, "Currency"),
                items = orderInfo.OrderDetails.Select(item => new
                {
                    productName = item.TradeNameCn,
                    productEnName = item.TradeNameEn,
                    quantity = item.Quantity,
                    unitDeclaredValue = item.DeclareValue,
                    hscode = item.HsCode,
                    sellerSku = item.SkuCode,
                    productRemark = item.Remark
                }).ToArray(),
                senderName = address.Name,
                senderMobile = address.Phone,
                senderStreet = address.StreetAddress,
                senderCountry = address.CountryCode,
                senderState = address.Province,
                senderCity = address.City,
                senderPostalCode = address.PostCode,
                returnTag = CompanyInfoConfig.TryGetValue(configValues, "IsReturn"),
                paymentMode = CompanyInfoConfig.TryGetValue(configValues, "Payment"),
                postage = charge,
                postageCurrency = CompanyInfoConfig.TryGetValue(configValues, "Currency")
            };

            return JsonConvert.SerializeObject(request);
        }

        /// <summary>
        /// Builds JSON text holding the fixed nonce, the timestamp as an unquoted number and the
        /// token, base64-encodes its UTF-8 bytes, then swaps four characters. The nonce must match
        /// the one GetSign signs.
        /// </summary>
        private static string CamouflageToken(string timestamp, string token)
        {
            var s = "{\"nonce\":\"" + "slnkda" + "\",\"timestamp\":" + timestamp + ",\"token\":\"" + token + "\"}";
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)).Replace("a", "-").Replace("c", "#").Replace("x", "^").Replace("M", "$");
        }

        /// <summary>
        /// Merges the fixed nonce, timestamp, token and version 1.0 with the request parameters.
        /// Add throws on a duplicate key, so a request cannot use those names. For {coid:5} the
        /// signed text is "coid=5&amp;nonce=slnkda&amp;timestamp=T&amp;token=K&amp;version=1.0"; it
        /// is base64-encoded, the appSecret is appended, and the result is MD5-hashed and
        /// uppercased.
        /// </summary>
        private string GetSign(string timestamp, Dictionary<string, string> dict)
        {
            var token = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "token");
            var appSecret = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "appSecret");
            var list = new Dictionary<string, string> { { "nonce", "slnkda" }, { "timestamp", timestamp }, { "token", token }, { "version", "1.0" } };
            foreach (var d in dict)
            {
                list.Add(d.Key, d.Value);
            }

            var sortedQuery = ConvertString(list);
            return (Convert.ToBase64String(Encoding.UTF8.GetBytes(sortedQuery)) + appSecret).StringToMD5(Encoding.UTF8).ToUpper();
        }

        private static string ConvertString(Dictionary<string, string> dict)
        {
            // Parameters are joined key=value by & in key order, unescaped; for example {coid:5,
            // a:1} gives "a=1&coid=5". This is the signed text; the POST body is the same string
            // with each value form-encoded, which the server decodes back to the signed values.
            return string.Join("&", dict.OrderBy(p => p.Key).Select(d => d.Key + "=" + d.Value));
        }

        /// <summary>
        /// Each channel's hubInId becomes its code and its name becomes its title. A non-zero
        /// result_code or an empty reply throws instead of returning an empty list.
        /// </summary>
        public List<JsonChannel> GetLogisticsChannels()
        {
            var coId = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "coId");
            var dict = new Dictionary<string, string>
            {
                { "coid", coId }
            };
            // GET请求的path还包含查询参数(queryString)，在加密时也需把这部分数据一并纳入
            var retJson = RequestByGet(CompanyInfo.Service.QueryChannelUri + "?coid=" + coId, dict);
            if (!string.IsNullOrWhiteSpace(retJson))
            {
                var retObj = JObject.Parse(retJson);
                if (retObj.Value<string>("result_code").Equals("0"))
                {
                    var cList = new List<JsonChannel>();
                    foreach (var item in retObj.Value<JArray>("body"))
                    {
                        cList.Add(new JsonChannel { Title = item.Value<string>("name"), Code = item.Value<string>("hubInId") });
                    }
                    return cList;
                }
                throw new Exception(retObj.Value<string>("message"));
            }
            throw new Exception("平台返回异常");
        }

        private string Request(string url, Dictionary<string, string> dict)
        {
            // Re-auth on every call so the token used below is always fresh; this replaces the
            // shared AuthInfo list only when Auth succeeds, so a failed Auth keeps the earlier list.
            var authResult = Auth();
            if (authResult.IsSuccess)
                AuthInfo.AuthInfo = authResult.ResultData;

            // Read after the refresh above, so the header and the sign use the new token whenever
            // Auth succeeded.
            var t = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "token");
            var timestamp = DataConvert.GetTimeStamp();
            var token = CamouflageToken(timestamp, t);
            var sign = GetSign(timestamp, dict);
            // WebUtility.UrlEncode turns spaces into '+' and escapes '&' and '=', so values such
            // as the order JSON cannot break the key=value layout.
            var body = ConvertString(dict.ToDictionary(d => d.Key, d => WebUtility.UrlEncode(d.Value)));
            string retJson = null;
            using (var webClient = new WebClient())
            {
                webClient.Headers["Content-Type"] = "application/x-www-form-urlencoded";
                webClient.Headers["token"] = token;
                webClient.Headers["sign"] = sign;
                webClient.Headers["version"] = "1.0";
                // UploadData sends a POST. A non-success HTTP status throws a WebException instead
                // of returning a body.
                var resbodybyte = webClient.UploadData(url, Encoding.UTF8.GetBytes(body));
                retJson = Encoding.UTF8.GetString(resbodybyte);
            }
            // Logs the URL, timestamp, sign, body and reply; the token header is not logged.
            CompanyInfoHelper.LogAsyncObjData(new { url, timestamp, sign }, body, retJson);
            return retJson;
        }

        /// <summary>
        /// Uses the same auth, token and sign steps as Request, but sends a GET. The dictionary is
        /// only signed, not sent, so its parameters must already be in the URL. This path is not
        /// logged.
        /// </summary>
        private string RequestByGet(string url, Dictionary<string, string> dict)
        {
            var authResult = Auth();
            if (authResult.IsSuccess)
                AuthInfo.AuthInfo = authResult.ResultData;

            var t = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "token");
            var timestamp = DataConvert.GetTimeStamp();
            var token = CamouflageToken(timestamp, t);

            var sign = GetSign(timestamp, dict);

            using (var webClient = new WebClient())
            {
                webClient.Headers["Content-Type"] = "application/x-www-form-urlencoded";
                webClient.Headers["token"] = token;
                webClient.Headers["sign"] = sign;
                webClient.Headers["version"] = "1.0";
                var resbodybyte = webClient.DownloadData(url);
                return Encoding.UTF8.GetString(resbodybyte);
            }
        }
    }
}
