/*
 * Submits waybills to the Express139 service. GetSubmitData first checks the recipient's Chinese
 * country name against CountryList. It then builds the CreateWaybill JSON by hand in
 * GetSystemJsonData, posts it to the submit URI of the static CompanyInfo, and turns the Code and
 * Data fields of the reply into a result. CountryList is cached in a static field loaded from the
 * Express139Country app setting or a built-in list. CompanyInfo must be set before any submit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Properties;
using Garnevex.Logistics.Sdk.Enums;

namespace Garnevex.Logistics.Sdk.Logistics.Express139
{
    public static class Express139System
    {

        #region 公共方法

        public static ILogisticsCompanyInfo CompanyInfo;

        /// <summary>
        /// A validation failure returns early without sending any request. Exceptions from posting
        /// or from parsing the reply are not caught here.
        /// </summary>
        public static IResponseSubResult GetSubmitData(ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            var errorMsg = Verify(data);

            // 验证不过，返回
            if (!string.IsNullOrEmpty(errorMsg))
            {
                return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = errorMsg };
            }

            var headdata = new RequestHeadData();
            var para = GetSystemJsonData(AuthInfo, data.ChannelCode, data.OrderInfo, data.ConfigInfo);

            // Local time is taken just before the request and stored as RefreshNo on success.
            var refreshDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            var result = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.SubmitUri, headdata, para));

            CompanyInfoHelper.LogAsyncObjData(data, para, result);

            var jobj = JObject.Parse(result);

            // Data holds the tracking number when Code is "0" and is reported as the error text
            // otherwise.
            var trackno = jobj.Value<string>("Data");

            // Code is read as a string, so a numeric 0 in the reply matches as well as the string
            // "0".
            if ("0".Equals(jobj["Code"].Value<string>()))
            {
                return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = true, TrackingNo = trackno, RefreshNo = refreshDate };
            }
            else
            {
                return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = trackno };
            }
        }

        /// <summary>
        /// 国家列表
        /// </summary>
        public static List<string> CountryList
        {
            // Reloads whenever the cache is null or empty. A setting of "A,,B" yields the two
            // entries A and B, because empty entries are dropped.
            get
            {
                if (_countryList == null || _countryList.Count < 1)
                {
                    var countryconfig = System.Configuration.ConfigurationManager.AppSettings["Express139Country"];
                    if (!string.IsNullOrEmpty(countryconfig))
                    {
                        _countryList = countryconfig.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    }
                    else
                    {
                        // The built-in list is used when the app setting is missing or empty.
                        _countryList = new List<string>()
                        {
                            "俄罗斯",
                            "哈萨克斯坦",
                            "吉尔吉斯斯坦",
                            "白俄罗斯",
                            "亚美尼亚",
                            "乌克兰"
                        };
                    }
                }

                return _countryList;
            }
        }

        #endregion

        #region 私有方法

        private static List<string> _countryList;

        /// <summary>
        /// Returns null when the order passes, or the message to report. The country must match a
        /// list entry exactly, including case and spacing.
        /// </summary>
        private static string Verify(IRequestSubData data)
        {
            var country = data.OrderInfo.CountryCn;
            if (string.IsNullOrEmpty(country))
            {
                return "国家名称不能为空";
            }

            if (!CountryList.Contains(country))
            {
                // Reads _countryList directly, which the CountryList call just above has already
                // filled.
                return "只支持国家：[" + string.Join("，", _countryList) + "]";
            }

            return null;
        }

        /// <summary>
        /// Order values are escaped with JsonText. Insurance and Deliverytype from the channel
        /// config are written unquoted, so they must already be valid JSON literals such as a
        /// number. order_prosum and order_weight are always sent as 0.
        /// </summary>
        private static string GetSystemJsonData(ILogisticsAuthInfo AuthInfo, string channelCode, OrderInfo order, List<ConfigInfo> configValues)
        {
            string username = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "username");

            string Insurance = CompanyInfoConfig.TryGetValue(configValues, "InsureType");

            string Passport = CompanyInfoConfig.TryGetValue(configValues, "Passport");

            string Deliverytype = CompanyInfoConfig.TryGetValue(configValues, "Deliverytype");

            StringBuilder json = new StringBuilder();

            double order_prosum = 0.0;

            double order_weight = 0.0;

            json.Append("{");

            json.Append("\"accessTokenKey\":\"YOUR_EXPRESS139_ACCESS_TOKEN_KEY\",");

            json.Append("\"calledMethod\":\"CreateWaybill\",");

            json.Append("\"username\":\"" + JsonText(username) + "\",");

            json.Append("\"format\":\"json\",");

            json.Append("\"Data\":[{");

            json.Append("\"order_name\":\"" + JsonText(order.OnlineOrderNo) + "\",");

            json.Append("\"order_C_ExpressNo\":\"\",");

            json.Append("\"Insurance\": " + Insurance + ",");

            json.Append("\"Passport\":\"" + JsonText(Passport) + "\",");

            json.Append("\"Deliverytype\":" + Deliverytype + ",");

            json.Append("\"Sendtype\":\"" + JsonText(channelCode) + "\",");

            json.Append("\"sender_name\":\"" + JsonText(order.SenderAddress.Name) + "\",");

            json.Append("\"sender_email\":\"" + JsonText(order.SenderAddress.Email) + "\",");

            // Sender phone prefers Phone and falls back to Tel when Phone is blank.
            json.Append("\"sender_tel\":\"" + JsonText(string.IsNullOrWhiteSpace(order.SenderAddress.Phone) ? order.SenderAddress.Tel : order.SenderAddress.Phone) + "\",");

            json.Append("\"sender_Country\":\"" + JsonText(order.SenderAddress.CountryCn) + "\",");

            json.Append("\"sender_Province\":\"" + JsonText(order.SenderAddress.Province) + "\", ");

            json.Append("\"sender_City\":\"" + JsonText(order.SenderAddress.City) + "\",");

            json.Append("\"sender_addressother\":\"" + JsonText(order.SenderAddress.FullAddress) + "\",");

            json.Append("\"sender_zip\":\"" + JsonText(order.SenderAddress.PostCode) + "\",");

            json.Append("\"accept_name\":\"" + JsonText(order.Contact) + "\",");

            json.Append("\"accept_email\":\"" + JsonText(order.Email) + "\",");

            json.Append("\"accept_tel\":\"" + JsonText(order.Phone) + "\",");

            json.Append("\"otherphone\":\"" + JsonText(order.Tel) + "\",");

            json.Append("\"accept_Country\":\"" + JsonText(order.CountryCn) + "\",");

            json.Append("\"accept_province\":\"" + JsonText(order.Province) + "\",");

            json.Append("\"accept_city\":\"" + JsonText(order.City) + "\",");

            json.Append("\"accept_addressother\":\"" + JsonText(order.Address) + "\",");

            json.Append("\"accept_zip\":\"" + JsonText(order.PostCode) + "\",");

            json.Append("\"orderids139\":\"\",");

            json.Append("\"order_prosum\":" + order_prosum.ToString() + ",");

            json.Append("\"order_c\":0,");

            json.Append("\"order_k\":0,");

            json.Append("\"order_g\":0,");

            json.Append("\"order_weight\":" + order_weight.ToString() + ",");
            json.Append("\"lc_PList\":[");

            // Each item object is written followed by a comma.
            foreach (var item in order.OrderDetails)
            {
                json.Append("{");

                json.Append("\"pro_number\":" + item.Quantity.ToString() + ",");

                json.Append("\"pro_price\":" + item.DeclareValue.ToString() + ",");

                json.Append("\"pro_name\":\"" + JsonText(item.TradeNameCn) + "\",");

                json.Append("\"pro_nameRU\":\"" + JsonText(item.TradeNameEn) + "\",");

                json.Append("\"pro_nameEN\":\"" + JsonText(item.TradeNameEn) + "\",");

                json.Append("\"pro_img_src\":\"" + JsonText(item.ImageUrl) + "\",");

                json.Append("\"pro_coment\":\"" + JsonText(item.SkuCode) + "\",");

                json.Append("\"pro_Brand\":null");

                json.Append("},");
            }

            // Drops the comma after the last item object, then closes the item list, the Data
            // object and array, and the root object.
            json.Remove(json.Length - 1, 1);
            json.Append("]}]}");

            return json.ToString();
        }

        /// <summary>
        /// Lets JsonConvert.ToString produce a quoted, escaped JSON string, then strips the outer
        /// quotes because callers supply their own. Null becomes empty, and a"b becomes a\"b.
        /// </summary>
        private static string JsonText(string value)
        {
            var quoted = JsonConvert.ToString(value ?? string.Empty);
            return quoted.Substring(1, quoted.Length - 2);
        }
    }
        #endregion
}
