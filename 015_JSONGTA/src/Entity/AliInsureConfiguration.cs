/*
 * Downloads an insurance configuration list from the API once, URL-decodes and deserializes it
 * into a tree (InsureConfiguration → CountryConfiguration → CurrencyConfiguration), and caches it
 * in a static field. The two checks, IsInsureConvert and IsInsureError, walk that tree the same
 * way. They pick the first config whose InsureName occurs in the logistics service name. Then they
 * pick the country row that lists the destination code, or else the first row with no codes, and
 * finally a currency row whose MinPrice they compare with the amount. Both read Datas, so
 * whichever runs first triggers the network download.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 阿里平台保障金额配表
    /// </summary>
    public class AliInsureConfiguration
    {
        #region 配表数据
        /// <summary>
        /// Cached configuration list, filled on the first read of Datas and shared by every caller;
        /// nothing in this class resets it.
        /// </summary>
        private static List<InsureConfiguration> _datas;
        /// <summary>
        /// Fetches Data/InsureJson.txt relative to the API base address and decodes it as UTF-8
        /// URL-encoded text before deserializing. A download failure surfaces as the exception
        /// thrown by WebClient.DownloadString.
        /// </summary>
        private static List<InsureConfiguration> Initialize()
        {
            using (var wc = new WebClient())
            {
                // 从数据文件读取配置
                var result = wc.DownloadString(string.Format("{0}Data/InsureJson.txt", Utilities.WebUtility.GetApiUri()));
                // URL解码
                string decodedJson = HttpUtility.UrlDecode(result, Encoding.UTF8);
                // A JSON body of null deserializes to null, which leaves _datas unset, so the next
                // read of Datas downloads again.
                return JsonConvert.DeserializeObject<List<InsureConfiguration>>(decodedJson);

            }
        }

        /// <summary>
        /// 数据集合
        /// </summary>
        public static List<InsureConfiguration> Datas
        {
            get
            {
                // Lazy load: the first read performs the download and later reads reuse the cached
                // list.
                if (_datas == null)
                {
                    _datas = Initialize();
                }
                return _datas;
            }
        }
        #endregion
        /// <summary>
        /// 判断是否可以进行保障金额币种转换
        /// </summary>
        /// <param name="isCanInsure">是否可以进行币种转换</param>
        /// <param name="isTheReverse">是否可以转换成逆向</param>
        /// <param name="oldInsurance">需转换值</param>
        /// <param name="country">收货地</param>
        /// <param name="oldCurrency">旧币种</param>
        public static void IsInsureConvert(out bool isCanInsure, out bool isTheReverse
            , string logisticsServiceName
            , double oldInsurance
            , string country
            , string oldCurrency)
        {
            // Both flags start false and are only ever set to true, so any branch that finds no
            // matching config, country row or currency row leaves them false.
            isCanInsure = false;
            isTheReverse = false;

            // Nothing below runs unless Datas passes the IsEmptyAndGreaterThanZero check;
            // otherwise both flags stay false.
            if (Datas.IsEmptyAndGreaterThanZero())
            {
                // The minimum is looked up first in the order's own currency. NeworderCurrency
                // names the USD entry, which is used as the fallback after rate conversion.
                var orderCurrency = oldCurrency;        // 原币种
                var NeworderCurrency = "USD";

                foreach (var item in Datas)
                {
                    // Matches by substring, so list order decides overlaps: for a service name
                    // "Express Plus" with configs "Express" then "Plus", "Express" is chosen. A
                    // null service name matches nothing.
                    if (logisticsServiceName?.Contains(item.InsureName) == true) 
                    {
                        // 如果国家不为null指定国家
                        if (item.Country.FirstOrDefault(o => o.CountryCodes?.Contains(country) == true) != null)
                        {

                            // 值保障取出不为空
                            if (item.Country.FirstOrDefault(o => o.CountryCodes?.Contains(country) == true).ValueGuarantee != null)
                            {
                                // If the chosen row has a ValueGuarantee entry in the order
                                // currency, the raw amount is compared with it. Otherwise the
                                // converted amount is compared with the USD entry. The minimum is
                                // inclusive. Example: EUR with only a USD entry of MinPrice 10 and
                                // a converted amount of 12 sets isCanInsure.
                                if (item.Country.FirstOrDefault(o => o.CountryCodes?.Contains(country) == true).ValueGuarantee.FirstOrDefault(o => o.Currency == orderCurrency) != null)
                                {
                                    if (oldInsurance >= item.Country.FirstOrDefault(o => o.CountryCodes?.Contains(country) == true).ValueGuarantee.FirstOrDefault(o => o.Currency == orderCurrency).MinPrice)
                                        isCanInsure = true;
                                }
                                else
                                {
                                    // Conversion runs before the USD entry is looked up, so
                                    // RateHelper is called even when no USD entry exists.
                                    var orderPrice = Utilities.RateHelper.Current.GetRateConverPrice(oldInsurance, orderCurrency);
                                    if (item.Country.FirstOrDefault(o => o.CountryCodes?.Contains(country) == true).ValueGuarantee.FirstOrDefault(o => o.Currency == NeworderCurrency) != null)
                                    {
                                        if (orderPrice >= item.Country.FirstOrDefault(o => o.CountryCodes?.Contains(country) == true).ValueGuarantee.FirstOrDefault(o => o.Currency == NeworderCurrency).MinPrice)
                                            isCanInsure = true;
                                    }
                                }
                            }

                            // 是否逆向取出不为空
                            if (item.Country.FirstOrDefault(o => o.CountryCodes?.Contains(country) == true).IsTheReverse != null)
                            {
                                // The reverse-logistics flag uses the same currency-then-USD
                                // lookup on the IsTheReverse list, independently of isCanInsure.
                                if (item.Country.FirstOrDefault(o => o.CountryCodes?.Contains(country) == true).IsTheReverse.FirstOrDefault(o => o.Currency == orderCurrency) != null)
                                {
                                    if (oldInsurance >= item.Country.FirstOrDefault(o => o.CountryCodes?.Contains(country) == true).IsTheReverse.FirstOrDefault(o => o.Currency == orderCurrency).MinPrice)
                                        isTheReverse = true;
                                }
                                else
                                {
                                    var orderPrice = Utilities.RateHelper.Current.GetRateConverPrice(oldInsurance, orderCurrency);
                                    if (item.Country.FirstOrDefault(o => o.CountryCodes?.Contains(country) == true).IsTheReverse.FirstOrDefault(o => o.Currency == NeworderCurrency) != null)
                                    {
                                        if (orderPrice >= item.Country.FirstOrDefault(o => o.CountryCodes?.Contains(country) == true).IsTheReverse.FirstOrDefault(o => o.Currency == NeworderCurrency).MinPrice)
                                            isTheReverse = true;
                                    }
                                }
                            }
                        }
                        // 如果国家为null，其他国家
                        else if (item.Country.FirstOrDefault(o => o.CountryCodes == null) != null)
                        {
                            // 值保障取出不为空
                            if (item.Country.FirstOrDefault(o => o.CountryCodes == null).ValueGuarantee != null)
                            {
                                // Fallback branch: reached only when no row lists the destination
                                // code. The first row with null CountryCodes then serves every
                                // other country, with the same two checks as the country-specific
                                // branch.
                                if (item.Country.FirstOrDefault(o => o.CountryCodes == null).ValueGuarantee.FirstOrDefault(o => o.Currency == orderCurrency) != null)
                                {
                                    if (oldInsurance >= item.Country.FirstOrDefault(o => o.CountryCodes == null).ValueGuarantee.FirstOrDefault(o => o.Currency == orderCurrency).MinPrice)
                                        isCanInsure = true;
                                }
                                else
                                {
                                    var orderPrice = Utilities.RateHelper.Current.GetRateConverPrice(oldInsurance, orderCurrency);
                                    if (item.Country.FirstOrDefault(o => o.CountryCodes == null).ValueGuarantee.FirstOrDefault(o => o.Currency == NeworderCurrency) != null)
                                    {
                                        if (orderPrice >= item.Country.FirstOrDefault(o => o.CountryCodes == null).ValueGuarantee.FirstOrDefault(o => o.Currency == NeworderCurrency).MinPrice)
                                            isCanInsure = true;
                                    }
                                }
                            }

                            // 是否逆向取出不为空
                            if (item.Country.FirstOrDefault(o => o.CountryCodes == null).IsTheReverse != null)
                            {
                                if (item.Country.FirstOrDefault(o => o.CountryCodes == null).IsTheReverse.FirstOrDefault(o => o.Currency == orderCurrency) != null)
                                {
                                    if (oldInsurance >= item.Country.FirstOrDefault(o => o.CountryCodes == null).IsTheReverse.FirstOrDefault(o => o.Currency == orderCurrency).MinPrice)
                                        isTheReverse = true;
                                }
                                else
                                {
                                    var orderPrice = Utilities.RateHelper.Current.GetRateConverPrice(oldInsurance, orderCurrency);
                                    if (item.Country.FirstOrDefault(o => o.CountryCodes == null).IsTheReverse.FirstOrDefault(o => o.Currency == NeworderCurrency) != null)
                                    {
                                        if (orderPrice >= item.Country.FirstOrDefault(o => o.CountryCodes == null).IsTheReverse.FirstOrDefault(o => o.Currency == NeworderCurrency).MinPrice)
                                            isTheReverse = true;
                                    }
                                }
                            }
                        }
                        // The loop stops after the first matching config even if none of its
                        // country or currency rows matched, so later configs are never consulted.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 判断是否符合币种规则的金额限制，不符合返回错误提示
        /// </summary>
        public static string IsInsureError(string logisticsServiceName
            , double Insurance
            , string country
            , string oldCurrency)
        {
            // An empty string means no violation. It is returned unchanged when Datas fails the
            // check, no config matches the service name, no country row applies, or no USD entry
            // exists.
            string error = string.Empty;
            if (Datas.IsEmptyAndGreaterThanZero())
            {
                // Only the USD entry is consulted here, and Insurance is compared as given, with
                // no rate conversion.
                var orderCurrency = "USD";  // 原币种

                foreach (var item in Datas)
                {
                    // Config selection and the country-row or fallback-row lookup are the same as
                    // in IsInsureConvert.
                    if (logisticsServiceName?.Contains(item.InsureName) == true)
                    {
                        // 判断国家
                        if (item.Country.FirstOrDefault(o => o.CountryCodes?.Contains(country) == true) != null)
                        {
                            // 值保障取出不为空
                            if (item.Country.FirstOrDefault(o => o.CountryCodes?.Contains(country) == true).ValueGuarantee != null)
                            {
                                if (item.Country.FirstOrDefault(o => o.CountryCodes?.Contains(country) == true).ValueGuarantee.FirstOrDefault(o => o.Currency == orderCurrency) != null)
                                {
                                    // Only an amount strictly below MinPrice fails, so an equal
                                    // amount passes. Example: MinPrice 5 and Insurance 4.99 give
                                    // "保障金额需大于 5 USD", while Insurance 5 gives an empty string.
                                    if (Insurance < item.Country.FirstOrDefault(o => o.CountryCodes?.Contains(country) == true).ValueGuarantee.FirstOrDefault(o => o.Currency == orderCurrency).MinPrice)
                                    {
                                        error = string.Format("保障金额需大于 {0} {1}", item.Country.FirstOrDefault(o => o.CountryCodes?.Contains(country) == true).ValueGuarantee.FirstOrDefault(o => o.Currency == orderCurrency).MinPrice, orderCurrency);
                                    }
                                }
                            }
                        }
                        // 判断其他国家
                        else if (item.Country.FirstOrDefault(o => o.CountryCodes == null) != null)
                        {
                            // 值保障取出不为空
                            if (item.Country.FirstOrDefault(o => o.CountryCodes == null).ValueGuarantee != null)
                            {
                                if (item.Country.FirstOrDefault(o => o.CountryCodes == null).ValueGuarantee.FirstOrDefault(o => o.Currency == orderCurrency) != null)
                                { 
                                    if (Insurance < item.Country.FirstOrDefault(o => o.CountryCodes == null).ValueGuarantee.FirstOrDefault(o => o.Currency == orderCurrency).MinPrice)
                                    {
                                        error = string.Format("保障金额需大于 {0} {1}", item.Country.FirstOrDefault(o => o.CountryCodes == null).ValueGuarantee.FirstOrDefault(o => o.Currency == orderCurrency).MinPrice, orderCurrency);
                                    }
                                }
                            }
                        }
                        // As in IsInsureConvert, only the first matching config is checked.
                        break;
                    }
                }
            }
            return error;
        }
    }

    /// <summary>
    /// 配表级别
    /// </summary>
    public class InsureConfiguration
    {
        /// <summary>
        /// 保障名称
        /// </summary>
        public string InsureName { get; set; }
        /// <summary>
        /// 最低限制字段
        /// </summary>
        public string NoteText { get; set; }
        /// <summary>
        /// 国家
        /// </summary>
        public List<CountryConfiguration> Country { get; set;}
    }
    /// <summary>
    /// 国家级别
    /// </summary>
    public class CountryConfiguration
    {
        /// <summary>
        /// 国家名(英文简称)
        /// </summary>
        public string[] CountryCodes { get; set; }
        /// <summary>
        /// 值保障
        /// </summary>
        public List<CurrencyConfiguration> ValueGuarantee { get; set; }
        /// <summary>
        /// 逆向物流保障
        /// </summary>
        public List<CurrencyConfiguration> IsTheReverse { get; set; }
    }
    /// <summary>
    /// 币种级别
    /// </summary>
    public class CurrencyConfiguration
    {
        /// <summary>
        /// 币种
        /// </summary>
        public string Currency { get; set; }
        /// <summary>
        /// 限制最小金额
        /// </summary>
        public double MinPrice { get; set; }
    }
}
