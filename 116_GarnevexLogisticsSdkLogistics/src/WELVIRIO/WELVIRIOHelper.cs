/*
 * Builds and sends form-encoded requests to a carrier API. SubmitData maps an order request to an
 * anonymous object. SendHttp serializes a body, signs it with a key derived from the account
 * token, and posts Action, UserName, ValidKey and ReqBody. The instance keeps only the auth info,
 * which SendHttp reads on each call for the user name and token. SendHttp reports HTTP and
 * transport errors through isSuccess and returns the error text instead of throwing. Compress is
 * static and strips whitespace outside JSON strings.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Properties;


namespace Garnevex.Logistics.Sdk.Logistics.WELVIRIO
{
    [Obsolete("迁移至KingexmisHelper")]
    class WELVIRIOHelper
    {
        private readonly ILogisticsAuthInfo logisticsAuthInfo;
        public WELVIRIOHelper(ILogisticsAuthInfo logisticsAuthInfo)
        {
            this.logisticsAuthInfo = logisticsAuthInfo;
        }
        /// <summary>
        /// Hashes the body, the literal V2 and the token with MD5. BitConverter renders bytes 4 to
        /// 11 of the 16-byte hash as eight dash-separated pairs, which become 16 lowercase hex
        /// characters once the dashes are removed.
        /// </summary>
        private string Key(string reqBodyJson, string token)
        {
            string StrSource = reqBodyJson + "V2" + token;
            MD5 md5 = new MD5CryptoServiceProvider();
            return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(StrSource)), 4, 8).Replace("-", "").ToLower();
        }
        public static string Compress(string json)
        {
            var sb = new StringBuilder();
            using (StringReader sr = new StringReader(json))
            {
                int intCurrent = -1;
                int intLast = -1;
                bool bInQuote = false;
                while ((intCurrent = sr.Read()) > -1)
                {
                    // A double quote toggles the in-string state unless the previous character is
                    // a backslash, so an escaped quote does not end the string.
                    if (intLast != 0x5C && intCurrent == 0x22)
                    {
                        if (!bInQuote)
                        {
                            bInQuote = true;
                        }
                        else
                        {
                            bInQuote = false;
                        }
                    }

                    // Whitespace is kept only inside strings, so {"a b" : 1} becomes {"a b":1}.
                    if (!char.IsWhiteSpace((char)intCurrent) || bInQuote)
                    {
                        sb.Append((char)intCurrent);
                    }

                    intLast = intCurrent;
                }
            }
            return sb.ToString();
        }

        internal string SendHttp<T>(string address, string action, T reqBody, out bool isSuccess)
        {
            isSuccess = true;

            //用户名
            string userName = CompanyInfoConfig.TryGetValue(logisticsAuthInfo.AuthInfo, "UserName");
            //用户Token
            string acctToken = CompanyInfoConfig.TryGetValue(logisticsAuthInfo.AuthInfo, "AccountToken");
            //将请求body序列化成json
            string reqBodyJson = Newtonsoft.Json.JsonConvert.SerializeObject(reqBody);
            // Escaped JSON newlines and raw newlines both become a space before signing. The
            // escaped \r\n pair is replaced first, so it collapses to one space instead of leaving
            // a stray \r escape.
            reqBodyJson = reqBodyJson.Replace(@"\r\n", " ").Replace("\r\n", " ").Replace("\n", " ").Replace(@"\n", " ");
            //validKey值计算：
            string validKey = Key(reqBodyJson, acctToken);
            //待格式化的reqBodyJson中&换成[amp],+换成[20]
            reqBodyJson = reqBodyJson.Replace("&", "[amp]");
            // In a form body, & separates fields and + decodes to a space, hence the placeholders.
            // They are applied after the key is computed, so the key covers the JSON before
            // substitution.
            reqBodyJson = reqBodyJson.Replace("+", "[20]");
            //接口格式化，构建POST内容：Action=值&UserName=值&ValidKey=值&ReqBody=值
            string data = $"Action={action}&UserName={userName}&ValidKey={validKey}&ReqBody={reqBodyJson}";

            string result = "";

            using (WebClient wc = new WebClient())
            {
                wc.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded;charset=utf-8";
                try
                {
                    result = Encoding.UTF8.GetString(wc.UploadData(address, "POST", Encoding.UTF8.GetBytes(data)));
                    // Only PreOrder calls are logged. The reply is deserialized for the log, so a
                    // non-JSON reply throws a parse exception that the WebException handler below
                    // does not catch.
                    if (action == "PreOrder")
                    {
                        CompanyInfoHelper.LogAsyncObjData("立派国际提交物流请求接口成功", data, Newtonsoft.Json.JsonConvert.DeserializeObject(result));
                    }
                }
                catch (System.Net.WebException ex)
                {
                    // WebClient raises WebException both for error HTTP statuses and for transport
                    // failures, so both set isSuccess to false.
                    isSuccess = false;
                    if (action == "PreOrder")
                    {
                        CompanyInfoHelper.LogAsyncObjData("立派国际提交物流请求接口失败", string.Empty, ex.ToString());
                    }
                    // ex.Response is null when no HTTP response arrived, for example on a DNS or
                    // connect failure, so the exception message is returned instead.
                    if (ex.Response == null)
                    {
                        return ex.Message;
                    }
                    using (WebResponse response = ex.Response)
                    {

                        using (Stream stream = response.GetResponseStream())
                        {
                            // The whole body is read to the end of the stream.
                            var errInfo = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
                            if (action == "PreOrder")
                            {
                                CompanyInfoHelper.LogAsyncObjData("WELVIRIO_Helper", data, errInfo);
                            }
                            return errInfo;
                        }
                    }
                }
            }
            return result;
        }
        internal object SubmitData(IRequestSubData requestSubLogisticsData)
        {
            // Maps the order onto the carrier's field names and returns the anonymous object,
            // whose property names become the request keys once serialized.
            var ori = requestSubLogisticsData.OrderInfo;
            var currency = CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "Currency");
            //首先从配置中获取币种 配置无则通过订单明细获取
            currency = !string.IsNullOrWhiteSpace(currency) ? currency : ori.OrderDetails?.FirstOrDefault()?.Currency;

            // A missing or non-numeric GoodNumber setting falls back to one. A negative value
            // makes Enumerable.Range throw ArgumentOutOfRangeException while the object is built.
            if (!int.TryParse(CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "GoodNumber"), out int goodNumer))
            {
                goodNumer = 1;
            }
            // Send_ExceedLabel holds one four-field entry per GoodNumber, so 3 gives three entries
            // with p01 to p04 all set to 1. The per-item fields are parallel comma-joined lists in
            // detail order. Commas inside names and HS codes become /, so names A,B and C give
            // A/B,C and positions stay aligned. These joins throw when OrderDetails is null, and
            // Send_Weight divides each DeclareWeight by 1000.
            var data = new
            {
                OrderCode = "",
                CustomerHawbcode = ori.PackageNumber,
                GoodsType = CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "GoodType"),
                GoodsCount = goodNumer,
                GoodsWeight = (ori.TotalDeclareWeight / 1000),
                GoodsValue = (ori.PackageNumber),
                ProductCode = requestSubLogisticsData.ChannelCode,
                DeclareValue = ori.TotalDeclarePrice,
                DeclareCurrency = currency,
                Send_country = ori.CountryCode,
                Send_countryen = ori.CountryCode,
                Send_Province = ori.Province,
                Send_City = ori.City,
                Send_Name = string.IsNullOrWhiteSpace(ori.CompanyName) ? ori.Contact : ori.CompanyName,
                Send_Contact = ori.Contact,
                Send_Mobile = ori.PhoneOrTel,
                Send_Tel = ori.Tel,
                Send_Address = ori.Address,
                Send_ZipCode = ori.PostCode,
                Send_Remark = ori.OrderRemark ?? string.Empty,
                Send_IsRemoteArea = CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "IsRemoteArea"),
                Send_PackageType = CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "PackageType"),
                Send_Doc = CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "Doc"),
                Send_Service = CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "Service"),
                Send_TaxPay = CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "TaxPay"),
                Send_BateryType = CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "BateryType"),
                Send_GoodsEName = CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "GoodDesc"),
                Send_ExceedLabel = Enumerable.Range(0, goodNumer).Select(p => new
                {
                    p01 = 1,
                    p02 = 1,
                    p03 = 1,
                    p04 = 1
                }),
                Send_Name_CN = string.Join(",", ori.OrderDetails.Select(d => d.TradeNameCn?.Replace(",", "/"))),
                Send_GoodsName_EN = string.Join(",", ori.OrderDetails.Select(d => d.TradeNameEn?.Replace(",", "/"))),
                Send_Hs_Code = string.Join(",", ori.OrderDetails.Select(d => d.HsCode?.Replace(",", "/"))),
                Send_Quantity = string.Join(",", ori.OrderDetails.Select(d => d.Quantity)),
                Send_GoodsValue = string.Join(",", ori.OrderDetails.Select(d => d.DeclareValue)),
                Send_Weight = string.Join(",", ori.OrderDetails.Select(d => (d.DeclareWeight) / 1000)),
                Send_Sku = string.Join(",", ori.OrderDetails.Select(d => d.SkuCode)),
            };

            return data;
        }

    }
}
