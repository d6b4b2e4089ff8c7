/*
 * Builds, signs and sends the carrier's requests. SubmitData maps an order and its config into the
 * PreOrder body. SendHttp serializes any body, flattens line breaks, signs it through Key with the
 * account token, swaps & and + for tokens, and posts a form-style string of action, user name, key
 * and body. Compress is a separate helper that drops whitespace outside JSON strings.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.Kingexmis
{
    internal class KingexmisHelper
    {
        private readonly ILogisticsAuthInfo logisticsAuthInfo;
        public KingexmisHelper(ILogisticsAuthInfo logisticsAuthInfo)
        {
            this.logisticsAuthInfo = logisticsAuthInfo;
        }

        /// <summary>
        /// 签名
        /// </summary>
        /// <param name="reqBodyJson"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        private string Key(string reqBodyJson, string token)
        {
            // The key is the MD5 of the body, the literal V2 and the token, hex-encoded from bytes
            // 4 to 11 only. BitConverter gives dash-separated pairs, so the dashes are removed and
            // the 16 digits lowercased, matching characters 8 to 23 of the full 32-digit hex
            // digest.
            var str = reqBodyJson + "V2" + token;
            var md5 = new MD5CryptoServiceProvider();
            var arr = md5.ComputeHash(Encoding.UTF8.GetBytes(str));

            return BitConverter.ToString(arr, 4, 8).Replace("-", "").ToLower();
        }

        /// <summary>
        /// 压缩字符串
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static string Compress(string json)
        {
            StringBuilder sb = new StringBuilder();
            using (StringReader sr = new StringReader(json))
            {
                int data = -1;
                int pre = -1;
                bool read_str = false;
                while ((data = sr.Read()) > -1)
                {
                    // A quote not preceded by a backslash toggles read_str, and whitespace
                    // survives only inside a string, so { "a b": 1 } becomes {"a b":1}.
                    if (pre != '\\' && data == '\"')
                    {
                        if (!read_str)
                        {
                            read_str = true;
                        }
                        else
                        {
                            read_str = false;
                        }
                    }
                    if (!Char.IsWhiteSpace((char)data) || read_str)
                    {
                        sb.Append((char)data);
                    }
                    pre = data;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// HTTP请求
        /// </summary>
        internal string SendHttp<T>(string address, string action, T reqBody, out bool isSuccess)
        {
            // isSuccess is cleared only by a WebException. Either way the returned text is the
            // response body, or the exception message when no response exists.
            isSuccess = true;
            // Credentials are read on each call: UserName goes into the form, while AccountToken
            // is used only inside the signature.
            var userName = CompanyInfoConfig.TryGetValue(logisticsAuthInfo.AuthInfo, "UserName");
            var accessToken = CompanyInfoConfig.TryGetValue(logisticsAuthInfo.AuthInfo, "AccountToken");

            var signStr = JsonConvert.SerializeObject(reqBody);
            // Escaped and raw line breaks become spaces before signing. Replacing \\r\\n ahead of
            // \\n turns an escaped CRLF into one space instead of leaving a stray \\r escape.
            signStr = signStr.Replace("\\r\\n", " ").Replace("\r\n", " ").Replace("\n", " ").Replace("\\n", " ");
            var key = this.Key(signStr, accessToken);

            // These swaps happen after signing, so the key covers & and + as they were. The tokens
            // stop them from splitting fields or decoding as spaces in the form-encoded body.
            signStr = signStr.Replace("&", "[amp]").Replace("+", "[20]");

            var postDataStr =
                $"Action={action}&UserName={userName}&ValidKey={key}&ReqBody={signStr}";
            var resultStr = "";

            using (WebClient webClient = new WebClient())
            {
                // 采取POST方式必须加的header，如果改为GET方式的话就去掉这句话即可
                webClient.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded;charset=utf-8";
                try
                {
                    // WebClient throws WebException on failed transfers and on error status codes
                    // alike, which is why the catch reads e.Response.
                    resultStr = Encoding.UTF8.GetString(webClient.UploadData(address, "POST", Encoding.UTF8.GetBytes(postDataStr)));

                    if (action == "PreOrder")
                    {
                        // Only PreOrder traffic is logged, with the reply parsed into an object
                        // for the log.
                        CompanyInfoHelper.LogAsyncObjData("Kingexmis提交物流请求接口成功", postDataStr, JsonConvert.DeserializeObject(resultStr));
                    }
                }
                catch (WebException e)
                {
                    isSuccess = false;
                    if (action == "PreOrder")
                    {
                        CompanyInfoHelper.LogAsyncObjData("Kingexmis提交物流请求接口失败", string.Empty, e.ToString());
                    }

                    // Without a response, as on a connection failure, the exception message is
                    // returned for the caller to quote.
                    if (e.Response == null)
                    {
                        return e.Message;
                    }

                    // The error body is read as UTF-8 and returned so callers can pull out its
                    // title.
                    using (var res = e.Response)
                    {
                        using (var data = res.GetResponseStream())
                        using (var reader = new StreamReader(data, Encoding.UTF8))
                        {
                            var str = reader.ReadToEnd();
                            if (action == "PreOrder")
                            {
                                CompanyInfoHelper.LogAsyncObjData("Kingexmis_Helper", postDataStr, str);
                            }
                            return str;
                        }
                    }
                }
            }

            return resultStr;
        }

        /// <summary>
        /// 组装数据
        /// </summary>
        /// <param name="requestSubLogisticsData"></param>
        /// <returns></returns>
        internal object SubmitData(IRequestSubData requestSubLogisticsData)
        {
            var orderInfo = requestSubLogisticsData.OrderInfo;
            // Config Currency wins; otherwise the first order detail's currency is used, or null
            // when there are no details.
            var currency = CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "Currency");
            if (string.IsNullOrWhiteSpace(currency))
            {
                currency = orderInfo.OrderDetails?.FirstOrDefault()?.Currency;
            }
            // GoodNumber defaults to 1 when the config value is missing or not an integer.
            if (!int.TryParse(CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "GoodNumber"), out var GoodNumber_int))
                GoodNumber_int = 1;
            // OrderDetailsList repeats one placeholder line GoodNumber times with quantity 1 and
            // an even share of the weight, so weight 4000 and GoodNumber 2 give UnitWt 4000/1000/2
            // = 2 each. Per-item fields are comma-joined in OrderDetails order, and commas inside
            // names and HS codes become / to keep the lists aligned.
            return new
            {
                OrderNum = "",
                Number = orderInfo.PackageNumber,
                GoodType = CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "GoodType"),
                GoodNumber = GoodNumber_int,
                Weight = orderInfo.TotalDeclareWeight / 1000,
                ShipperID = orderInfo.PackageNumber,
                WayCode = requestSubLogisticsData.ChannelCode,
                DecAmount = orderInfo.TotalDeclarePrice,
                DecCurrency = currency,
                // The sender's country; without a sender address the destination country is sent, as before.
                Departure = orderInfo.SenderAddress?.CountryCode ?? orderInfo.GetCountryCode(),
                Destination = orderInfo.GetCountryCode(),
                DestCity = orderInfo.City,
                DestState = orderInfo.Province,
                Dest_ShipperName = string.IsNullOrWhiteSpace(orderInfo.CompanyName) ? orderInfo.Contact : orderInfo.CompanyName,
                DestShipperContact = orderInfo.Contact,
                DestShipperMob = orderInfo.PhoneOrTel,
                DestShipperTel = orderInfo.Tel,
                DestShipperAdd = orderInfo.Address,
                DestShipperPostalCode = orderInfo.PostCode,
                Remarks = orderInfo.OrderRemark ?? string.Empty,
                IsRemoteArea = CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "IsRemoteArea"),
                PackageType = CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "PackageType"),
                Doc = CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "Doc"),
                Service = CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "Service"),
                TaxPay = CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "TaxPay"),
                BateryType = CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "BateryType"),
                GoodDesc = CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "GoodDesc"),
                OrderDetailsList = Enumerable.Range(0, GoodNumber_int).Select(p => new
                {
                    SKUNum = 1,
                    Qty = 1,
                    Number = 1,
                    UnitWt = orderInfo.TotalDeclareWeight / 1000 / GoodNumber_int,
                }),
                TradeName = string.Join(",", orderInfo.OrderDetails.Select(d => d.TradeNameCn?.Replace(",", "/"))),
                TradeEName = string.Join(",", orderInfo.OrderDetails.Select(d => d.TradeNameEn?.Replace(",", "/"))),
                HSCode = string.Join(",", orderInfo.OrderDetails.Select(d => d.HsCode?.Replace(",", "/"))),
                SKUQty = string.Join(",", orderInfo.OrderDetails.Select(d => d.Quantity)),
                UnitPrice = string.Join(",", orderInfo.OrderDetails.Select(d => d.DeclareValue)),
                UnitWt = string.Join(",", orderInfo.OrderDetails.Select(d => d.DeclareWeight / 1000)),
                SKUNumber = string.Join(",", orderInfo.OrderDetails.Select(d => d.SkuCode)),
            };
        }
    }
}
