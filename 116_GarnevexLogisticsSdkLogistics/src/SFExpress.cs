/*
 * Shared helpers for an XML and SOAP-based carrier integration: an error value type, lookup tables
 * for country, province, currency and unit codes, fixed SOAP envelope fragments, a signing routine
 * and a response cleanup extension. XmlHeader and XmlEndFormat form the text around an inner xml
 * element, and XmlEndFormat's {0} slot takes a verifyCode value. RegexMatchFormat picks out a
 * Request element span.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using Newtonsoft.Json;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;
using ConfigInfo = Garnevex.Logistics.Sdk.ConfigInfo;
using OrderInfo = Garnevex.Logistics.Sdk.OrderInfo;

namespace Garnevex.Logistics.Sdk.Logistics
{
    /// <summary>
    /// Both values are set only by the constructor, which takes the message first and the code
    /// second.
    /// </summary>
    public class SFError
    {
        public SFError(string errMessage, string errCode)
        {
            ErrMessage = errMessage;
            ErrCode = errCode;
        }

        public string ErrCode { get; private set; }

        public string ErrMessage { get; private set; }
    }

    public static class SfHelper
    {
        /// <summary>
        /// Maps two-letter keys to three-letter codes; lookups are case-sensitive, and keys outside
        /// the ten listed are absent.
        /// </summary>
        public static readonly Dictionary<string, string> CountryCodes = new Dictionary<string, string>
		{
			{"RU", "MOW"},
			{"LT", "VNO"},
			{"LV", "RIX"},
			{"EE", "TLL"},
			{"SE", "ARN"},
			{"NO", "OSL"},
			{"FI", "HEL"},
			{"BY", "MSQ"},
			{"UA", "KBP"},
			{"PL", "WAW"}
		};
        /// <summary>
        /// Keys are upper-case full names, so input must be upper-cased before lookup; each value
        /// is the abbreviation.
        /// </summary>
        public static readonly Dictionary<string, string> ProvinceCodes = new Dictionary<string, string>
		{
			{"NEW SOUTH WALES", "NSW"},
			{"WESTERN AUSTRALIA", "WA"},
			{"VICTORIA", "VIC"},
			{"QUEENSLAND", "QLD"},
			{"TASMANIA", "TAS"},
			{"SOUTH AUSTRALIA", "SA"},
			{"NORTHERN TERRITORY", "NT"},
			{"AUSTRALIAN CAPITAL TERRITORY", "ACT"}
		};
        /// <summary>
        /// Greedy match from the first "&lt;Request " to the last "&lt;/Request&gt;", crossing line
        /// breaks because of [\s\S].
        /// </summary>
        public static readonly string RegexMatchFormat = "<Request [\\s\\S]*</Request>";
        public static readonly string XmlEndFormat = "</xml><verifyCode xmlns=\"\">{0}</verifyCode></sfexpressService></s:Body></s:Envelope>";
        public static readonly string XmlHeader = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><sfexpressService xmlns=\"http://appservice.sfexpress.business.ieca.sf.com/\"><xml xmlns=\"\">";

        /// <summary>
        /// 币种代码表
        /// </summary>
        public static List<SelectOption> CurrencyCode = new List<SelectOption>
        {
            new SelectOption("人民币", "CNY"),
            new SelectOption("港币", "HKD"),
            new SelectOption("美元", "USD"),
            new SelectOption("新台币", "NTD"),
            new SelectOption("卢布", "RUB"),
            new SelectOption("欧元", "EUR"),
            new SelectOption("澳门元", "MOP"),
            new SelectOption("新元", "SGD"),
            new SelectOption("日元", "JPY"),
            new SelectOption("韩元", "KRW"),
            new SelectOption("马币", "MYR"),
            new SelectOption("越南盾", "VND"),
            new SelectOption("泰铢", "THB"),
            new SelectOption("澳大利亚元","AUD" ),
            new SelectOption("图格里克", "MNT"),
        };

        /// <summary>
        /// 物品单位表
        /// </summary>
        public static List<SelectOption> UnitCode = new List<SelectOption>
        {
            new SelectOption("米", "MTR"),
            new SelectOption("打", "DZN"),
            new SelectOption("公斤", "KG"),
            new SelectOption("件", "PCE"),
            new SelectOption("套", "SET"),
            new SelectOption("双", "PR"),
            new SelectOption("单个", "EA"),
            new SelectOption("箱", "BOX"),
        };


        public static string Encryption(string xml, string chenkWork)
        {
            // FormsAuthentication returns the MD5 as upper-case hex text, and the bytes of that
            // hex text, in the system default encoding, are Base64-encoded instead of the raw
            // digest.
            var waitMd5 = FormsAuthentication.HashPasswordForStoringInConfigFile(xml + chenkWork, "md5");
            return Convert.ToBase64String(Encoding.Default.GetBytes(waitMd5));
        }

        public static string FormatString(this string result)
        {
            // HTML entities are decoded first, so an escaped <?...?> declaration is also stripped
            // by the following replace; the greedy .* works within a single line.
            result = HttpUtility.HtmlDecode(result);
            result = Regex.Replace(result, @"<\?(.*)\?>", string.Empty);
            return result;
        }
    }
}
