/*
 * Talks to the CDEK HTTP services for three jobs: preparing auth settings, submitting a shipment
 * and fetching a label. GetAuthResult works only for the CDEK_DE code. It turns the sender
 * postcode in the auth settings into a city id with GetCityId and adds it as SendCityCode, which
 * GetJsonData later requires for that same code. GetSubmitData wraps the DeliveryRequest XML from
 * GetJsonData in a form-encoded xml_request field, posts it, and reads the returned DispatchNumber
 * back as tracking, refresh and print number. GetPrintResult takes that print number, posts an
 * OrdersPrint request and reads a label URL from the reply. Both requests are signed with an MD5
 * of the UTC timestamp and SecureKey, and both rely on the static CompanyInfo being set first.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Enums;
using Garnevex.Logistics.Sdk.Properties;
using System.Web;
using System.Xml.Serialization;
using System.IO;
using System.Text.RegularExpressions;
using System.Security;

namespace Garnevex.Logistics.Sdk.Logistics.CDEKSystem
{
    public static class CDEKSystemHelper
    {
        /// <summary>
        /// Sent as the DeveloperKey attribute of every DeliveryRequest built in GetJsonData, in
        /// both company branches.
        /// </summary>
        private const string DEVELOPER_KEY = "YOUR_CDEK_DEVELOPER_KEY";

        #region 公共方法

        /// <summary>
        /// Shared static state: the submit call reads Service.SubmitUri from it, the print call
        /// Service.PrintUri, and GetJsonData reads Code from it, so it must be set before any
        /// call and is not per request.
        /// </summary>
        public static ILogisticsCompanyInfo CompanyInfo;

        /// <summary>
        /// Returns null for every company code other than CDEK_DE, so callers must handle a null
        /// result. For CDEK_DE it throws when SendPostCode is blank. Otherwise it returns a copy of
        /// the auth entries plus a SendCityCode entry holding the city id for that postcode;
        /// GetCityId can also throw if the postcode is rejected.
        /// </summary>
        public static IResponseAuthResult GetAuthResult(ILogisticsAuthInfo AuthInfo, ILogisticsCompanyInfo info)
        {
            //LMSF授权信息-SendPostCode 校验填写了寄件人城市邮编 LSZ-2642
            if (info.Code == LogisticsCompanyEnum.CDEK_DE)
            {
                var postcode = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "SendPostCode");
                if (string.IsNullOrWhiteSpace(postcode))
                {
                    throw new Exception("必须在授权信息中填写寄件人邮编");
                }

                // Copies each entry into a new ConfigInfo list, so the added SendCityCode goes
                // into the result and not into the caller's AuthInfo list.
                var authinfo = AuthInfo.AuthInfo.Select(p => new ConfigInfo { ConfigValue = p.ConfigValue, Identity = p.Identity }).ToList();
                var cityid = GetCityId(postcode);

                authinfo.Add(new ConfigInfo { ConfigValue = cityid, Identity = "SendCityCode" });

                return new ResponseAuthResult { IsSuccess = true, ResultData = authinfo };
            }

            return null;
        }

        public static IResponseSubResult GetSubmitData(ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            try
            {
                // The XML is URL-encoded as the value of a single xml_request form field, matching
                // the form content type set next.
                var para = string.Format("xml_request={0}", HttpUtility.UrlEncode(GetJsonData(AuthInfo, data.ChannelCode, data.OrderInfo, data.ConfigInfo)));

                var headdata = new RequestHeadData { ContentType = "application/x-www-form-urlencoded" };

                var result = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.SubmitUri, headdata, para));

                CompanyInfoHelper.LogAsyncObjData(data, para, result);

                string error = null;

                if (!string.IsNullOrWhiteSpace(result))
                {
                    try
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        // Disables resolution of external entities and DTDs while the response is
                        // loaded.
                        xmlDoc.XmlResolver = null;
                        xmlDoc.LoadXml(result);

                        var orderList = xmlDoc.GetElementsByTagName("Order");

                        var trackingNo = string.Empty;

                        // With no Order element, the whole raw response body becomes the error
                        // text.
                        if (orderList == null || orderList.Count < 1)
                        {
                            error = result;
                        }
                        else
                        {
                            // Scans Order elements in document order. The first one carrying a
                            // DispatchNumber ends the loop with that number, and the Msg of every
                            // Order before it is appended to error, one per line.
                            foreach (XmlNode order in orderList)
                            {
                                if (order.Attributes["DispatchNumber"] != null)
                                {
                                    trackingNo = CompanyInfoConfig.GetAttributeValue(order, "DispatchNumber");
                                    break;
                                }

                                // Strips letters=digits tokens from the message; for example
                                // "Number=12 bad phone" becomes " bad phone".
                                var msg = Regex.Replace(CompanyInfoConfig.GetAttributeValue(order, "Msg"), "[a-zA-Z]+=[0-9]+", "");

                                error = error + msg + Environment.NewLine;
                            }
                        }

                        // A blank tracking number falls through to the failure result below with
                        // any collected messages; a response that is not XML lands in the catch
                        // and reports the parse error instead.
                        if (!string.IsNullOrWhiteSpace(trackingNo))
                        {
                            // The same number fills all three fields; GetPrintResult later reads
                            // it back from the first PrintNos entry.
                            return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = true, TrackingNo = trackingNo, RefreshNo = trackingNo, PrintNo = trackingNo };
                        }
                    }
                    catch (Exception ex)
                    {
                        error = ex.Message;
                    }
                }

                // Also reached when the response body is empty, in which case error stays null.
                return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = error };
            }
            catch (Exception ex)
            {
                var error = ex.Message;

                // Only a WebException that carries a server response has its body read; any other
                // exception reports its own message.
                var webEx = ex as System.Net.WebException;
                if (webEx != null && webEx.Response != null)
                {
                    using (var sr = new StreamReader(webEx.Response.GetResponseStream()))
                    {
                        // Expects an HTTP error body in JSON with error_description; a non-JSON
                        // body or a missing field leaves the raw body as the error text.
                        var body = sr.ReadToEnd();
                        try
                        {
                            error = JObject.Parse(body)["error_description"].Value<string>();
                        }
                        catch (Exception)
                        {
                            error = body;
                        }
                    }
                }

                return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = error };
            }
        }


        /// <summary>
        /// Unlike submit, exceptions from the request or from parsing the reply are not caught here
        /// and reach the caller. Only the first number of the first print data entry goes into the
        /// request.
        /// </summary>
        public static IResponsePrintResult GetPrintResult(ILogisticsAuthInfo AuthInfo, IRequestPrintData data)
        {

            // A null at any level of PrintDatas or PrintNos gives the not-found failure instead of
            // an exception.
            var trackingNo = data.PrintDatas?.FirstOrDefault()?.PrintNos?.FirstOrDefault();
            if (string.IsNullOrWhiteSpace(trackingNo))
            {
                return new ResponsePrintResult { IsSuccess = false, ErrorMessages = "找不到打印单号" };
            }
            var time = DateTime.UtcNow;
            var date = time.ToString("yyyy-MM-ddTHH:mm:ss");
            var account = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "Account");
            var key = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "SecureKey");
            // Secure is the MD5 of the timestamp, an ampersand and SecureKey, the same scheme
            // GetJsonData uses; the Date sent in the request is the same string that was hashed.
            var secure = DataConvert.StringToMD5(date + "&" + key, Encoding.UTF8);
            var para = "xml_request=" + HttpUtility.UrlEncode($"<?xml version=\"1.0\" encoding=\"UTF-8\" ?><OrdersPrint Date=\"{date}\" Account=\"{XmlAttr(account)}\" Secure=\"{secure}\"  OrderCount=\"1\" CopyCount=\"1\"><Order DispatchNumber=\"{XmlAttr(trackingNo)}\" Date=\"2012-03-29\" /></OrdersPrint>");

            var headdata = new RequestHeadData { ContentType = "application/x-www-form-urlencoded" };

            var result = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.PrintUri, headdata, para));

            CompanyInfoHelper.LogAsyncObjData(data, para, result);

            // The reply is read as JSON. A result of "1" means success; anything else is expected
            // to carry an errors array of error_code and error_msg pairs.
            var jobj = JObject.Parse(result);

            if (jobj["result"].Value<string>().Equals("1"))
            {
                var url = jobj["data"]["label_url_info"]["logistics_label"].Value<string>();
                // The label URL is used as a format string, with every print number of the first
                // entry joined by commas as {0}; for example, numbers A and B fill {0} with "A,B".
                return new ResponsePrintResult { IsSuccess = true, Url = string.Format(url, string.Join(",", data.PrintDatas[0].PrintNos)) };
            }
            else
            {
                var error = new List<string>();
                foreach (var jError in (JArray)jobj["errors"])
                {
                    // Each error becomes "code：message", and the errors are joined with
                    // semicolons.
                    error.Add($"{jError["error_code"].Value<string>()}：{jError["error_msg"].Value<string>()}");
                }
                return new ResponsePrintResult { IsSuccess = false, ErrorMessages = string.Join(";", error) };
            }
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// Builds the DeliveryRequest XML as text, passing every order-derived value through
        /// XmlAttr so quotes and angle brackets cannot break the attributes. It reads
        /// CompanyInfo.Code to choose where sender data comes from. It can throw on a missing
        /// SendCityCode, on a rejected postcode, or on a company code that is absent from the
        /// config table.
        /// </summary>
        private static string GetJsonData(ILogisticsAuthInfo AuthInfo, string channelCode, OrderInfo orderInfo, List<ConfigInfo> configValues)
        {
            // Address1 and Address2 are joined with no space between them; city and province
            // follow, each after a single space.
            var street = XmlAttr(orderInfo.Address1 + orderInfo.Address2 + " " + orderInfo.City + " " + orderInfo.Province);
            var date = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss");
            var account = XmlAttr(CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "Account"));
            var key = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "SecureKey");
            var secure = DataConvert.StringToMD5(date + "&" + key, Encoding.UTF8);
            var number = XmlAttr(orderInfo.PackageNumber);

            var name = XmlAttr(orderInfo.Contact);

            // TariffType comes from the channel config, not from the auth settings, and defaults
            // to 246 when blank.
            var tariffType = CompanyInfoConfig.TryGetValue(configValues, "TariffType");

            if (string.IsNullOrWhiteSpace(tariffType))
            {
                tariffType = "246";
            }

            // With Tel blank, only Phone is sent; otherwise both are joined, so Tel 123 and Phone
            // 456 give "123/456".
            var phone = XmlAttr(string.IsNullOrWhiteSpace(orderInfo.Tel) ? orderInfo.Phone : orderInfo.Tel + "/" + orderInfo.Phone);
            var postCode = XmlAttr(orderInfo.PostCode);

            // True only for CDEK_DE. That branch needs the SendCityCode added by GetAuthResult and
            // a recipient city id looked up online.
            var isCDEK_RU = CompanyInfo.Code == LogisticsCompanyEnum.CDEK_DE;

            StringBuilder xml = new StringBuilder();
            xml.Append(@"<?xml version=""1.0"" encoding=""UTF-8""?>");

            if (isCDEK_RU)
            {
                var cityid = XmlAttr(GetCityId(orderInfo.PostCode));
                var shoptype = GetShoptype(orderInfo.PlatformType);
                var sendCityCode = XmlAttr(CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "SendCityCode"));
                if (string.IsNullOrWhiteSpace(sendCityCode))
                {
                    throw new Exception("寄件人城市编码是必须的");
                }

                xml.Append("<DeliveryRequest DeveloperKey=\"" + DEVELOPER_KEY + "\" Number =\"" + number + "\" Date = \"" + date + "\" Account = \"" + account + "\" Secure = \"" + secure + "\" OrderCount = \"1\" App=\"JYZS-0.1\" >");

                xml.Append("<Order Number=\"" + number + "\" DeliveryRecipientCost=\"0\" SendCityCode=\"" + sendCityCode + "\" RecCityCode=\"" + cityid + "\" RecipientName=\"" + name + "\" Phone=\"" + phone + "\" Comment=\"phone:; null\" TariffTypeCode=\"" + XmlAttr(tariffType) + "\" RecientCurrency=\"CNY\" ItemsCurrency=\"CNY\" MarketPlace=\"" + shoptype + "\">");
            }
            else
            {
                // Other codes take the sender city code and postcode from the fixed table in
                // CDEKConfigHelper; Create throws KeyNotFoundException for any code not in that
                // table.
                var cityConfig = CDEKSystemHelper.CDEKConfigHelper.Create(CompanyInfo.Code);
                var sendCityCode = cityConfig?.SendCityCode;
                var sendCityPostCode = cityConfig?.SendCityPostCode;

                xml.Append("<DeliveryRequest DeveloperKey=\"" + DEVELOPER_KEY + "\" Number =\"" + number + "\" Date = \"" + date + "\" Account = \"" + account + "\" Secure = \"" + secure + "\" OrderCount = \"1\" >");

                // This branch identifies the recipient by RecCityPostCode instead of a city id and
                // sends no MarketPlace attribute.
                xml.Append("<Order Number =\"" + number + "\" DeliveryRecipientCost=\"0\" SendCityCode=\"" + sendCityCode + "\" RecipientName=\"" + name + "\" Phone=\"" + phone + "\" Comment=\"phone:; null\" TariffTypeCode=\"" + XmlAttr(tariffType) + "\" RecientCurrency=\"CNY\" ItemsCurrency=\"CNY\" SendCityPostCode=\"" + sendCityPostCode + "\" RecCityPostCode = \"" + postCode + "\">");
            }

            // 自取
            if (tariffType == "136")
            {
                // For tariff 136, the Address element carries only PvzCode, filled with the
                // recipient postcode; every other tariff sends the street with "-" for House and
                // Flat.
                xml.AppendFormat("<Address PvzCode=\"{0}\" />", postCode);
            }
            else
            {
                xml.AppendFormat("<Address Street=\"{0}\" House=\"{1}\" Flat=\"{2}\" />", street, "-", "-");
            }
            // Writes one Package per order, using the package number for both Number and BarCode,
            // plus the total declared weight.
            xml.AppendFormat(@"<Package Number=""{0}"" BarCode=""{1}"" Weight=""{2}"">", number, number, orderInfo.TotalDeclareWeight);

            foreach (var item in orderInfo.OrderDetails)
            {
                // Item Comment prefers Properties, then SkuCode, and falls back to the package
                // number when both are blank.
                var comment = number;
                if (!string.IsNullOrWhiteSpace(item.Properties))
                {
                    comment = XmlAttr(item.Properties);
                }
                else if (!string.IsNullOrWhiteSpace(item.SkuCode))
                {
                    comment = XmlAttr(item.SkuCode);
                }

                xml.AppendFormat(@"<Item WareKey=""{0}"" Cost=""{1}"" Payment=""0"" Weight=""{2}"" Amount=""{3}"" Comment=""{4}"" />", XmlAttr(item.SkuCode), item.DeclareValue, item.DeclareWeight, item.Quantity, comment);
            }

            xml.Append(@"</Package>");
            xml.Append(@"</Order>");
            xml.Append(@"</DeliveryRequest>");
            return xml.ToString();
        }

        /// <summary>
        /// Maps three platform names to marketplace domains; any other value, null included, gives
        /// an empty MarketPlace.
        /// </summary>
        private static string GetShoptype(string platform)
        {
            switch (platform)
            {
                case "AliExpress":
                    return "aliexpress.com";
                case "Ebay":
                    return "ebay.com";
                case "Wish":
                    return "wish.com";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Escapes the XML special characters through SecurityElement.Escape, so A&amp;B becomes
        /// A&amp;amp;B; null stays null, which appends as nothing.
        /// </summary>
        private static string XmlAttr(string value)
        {
            return value == null ? null : SecurityElement.Escape(value);
        }

        /// <summary>
        /// Looks up a CDEK city id by postcode with a GET request and returns the id field. When id
        /// is blank and the first error entry has text, it throws with that text; when that entry
        /// has no text, the blank id is returned.
        /// </summary>
        private static string GetCityId(string postcode)
        {
            var getCityIdUrl = "http://api.cdek.ru/city/getIdCityByPostcode/json.php?postcode=" + HttpUtility.UrlEncode(postcode);

            var reqHead = new RequestHeadData { Host = "api.cdek.ru" };

            var jobj = JObject.Parse(Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(getCityIdUrl, reqHead)));

            var resid = jobj.Value<string>("id");
            if (string.IsNullOrWhiteSpace(resid))
            {
                var error = jobj.Value<JArray>("error").FirstOrDefault()?.Value<string>("text");
                if (!string.IsNullOrWhiteSpace(error))
                {
                    throw new Exception("邮编不正确：" + error);
                }
            }

            return resid;
        }

        #endregion

        /// <summary>
        /// CDEK配置
        /// </summary>
        private class CDEKConfig
        {
            public CDEKConfig(double rate, string sendCityPostCode, string sendCityCode, string key)
            {
                Rate = rate;
                SendCityPostCode = sendCityPostCode;
                SendCityCode = sendCityCode;
                Key = key;
            }

            /// <summary>
            /// 陆运时效差
            /// </summary>
            public double Rate { get; private set; }

            /// <summary>
            /// 寄件人城市邮编
            /// </summary>
            public string SendCityPostCode { get; private set; }

            /// <summary>
            /// 寄件人城市编码
            /// </summary>
            public string SendCityCode { get; private set; }

            public string Key { get; private set; }
        }

        private class CDEKConfigHelper
        {
            private static Dictionary<LogisticsCompanyEnum, CDEKSystemHelper.CDEKConfig> _dict;
            /// <summary>
            /// Builds the per-code sender table once, on first use; only the three codes added here
            /// have entries.
            /// </summary>
            static CDEKConfigHelper()
            {
                _dict = new Dictionary<LogisticsCompanyEnum, CDEKSystemHelper.CDEKConfig>();
                _dict.Add(LogisticsCompanyEnum.CDEK_UZ, new CDEKConfig(3.5, "311200", "12228", "YOUR_CDEK_UZ_KEY"));
                _dict.Add(LogisticsCompanyEnum.CDEK_PL, new CDEKConfig(5, "322000", "16770", "YOUR_CDEK_PL_KEY"));
                _dict.Add(LogisticsCompanyEnum.CDEK_DE, new CDEKConfig(5, "322000", "16770", "YOUR_CDEK_DE_KEY"));
            }

            public static CDEKConfig Create(LogisticsCompanyEnum logisticsCompany)
            {
                return _dict[logisticsCompany];
            }
        }
    }
}
