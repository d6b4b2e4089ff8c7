/*
 * Checks postal codes against per-country regular expressions that are downloaded as XML from the
 * API host and cached in a dictionary. GetZipErrorMessage loads the cache the first time it is
 * needed and returns the country's rule text when a code fails to match. The URL is built when the
 * class is first touched, so WebUtility.OptimalRoute has to run before that.
 */
using JSON.GTA.IM.SDK;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;

namespace JSON.GTA.Utilities
{
    public static class ZipHelper
    {
        /// <summary>
        /// Read once when the class initializes, so a later change to the API URI doesn't affect
        /// it.
        /// </summary>
        private static string _stringXmlUrl = WebUtility.GetApiUri() + "/Data/CountryZipRule.xml";

        #region  验证邮政编码
        /// <summary>
        /// 检测邮政编码是否有效
        /// </summary>
        public static string GetZipErrorMessage(string countryCode, string zip)
        {
            // If loading failed, the dictionary stays empty, so the next call tries to load it
            // again.
            if(CountryZipDic.Count < 1)
            {
                SetCountryZipDic();
            }
            ZipClass zipModel;

            // Returns an empty string when the country is blank or unknown. Lookups are
            // case-sensitive, and a null zip throws when a rule applies.
            if (!string.IsNullOrWhiteSpace(countryCode) && CountryZipDic.TryGetValue(countryCode, out zipModel) && zipModel != null)
            {
                //判断邮编是否符合规则
                if (!Regex.IsMatch(zip, zipModel.ZipRegex))
                {
                    return zipModel.CountryZipRule;
                }
            }
            return string.Empty;
        }
        #endregion

        #region 获取全部数据  -- 设置国家邮编集合
        private static Dictionary<string, ZipClass> CountryZipDic = new Dictionary<string, ZipClass>();

        private static readonly object CountryZipDicLock = new object();

        /// <summary>
        /// 获取全部数据  -- 设置国家邮编集合
        /// </summary>
        public static void SetCountryZipDic()
        {
            // The count is checked again inside the lock, so concurrent first callers load only
            // once.
            lock (CountryZipDicLock)
            if(CountryZipDic.Count < 1)
            {
                try
                {
                    // A null result makes SelectNodes throw, which the empty catch absorbs.
                    XmlDocument document = WebUtility.LoadXml(_stringXmlUrl);
                    var dic = new Dictionary<string, ZipClass>();
                    var xmlNodes = document.SelectNodes("CountryZipRules/CountryZipRule");
                    foreach (XmlNode xmlNode in xmlNodes)
                    {
                        string countryCode = xmlNode.GetAttributeValue("CountryCode");
                        string zipRegex = xmlNode.GetAttributeValue("ZipRegex");
                        string countryZipRule = xmlNode.GetAttributeValue("CountryZipRule");
                        //增加防止重复key抛出异常
                        if (!dic.ContainsKey(countryCode))
                        {
                            // With duplicate country codes, the first entry wins.
                            dic.Add(countryCode, new ZipClass
                            {
                                CountryCode = countryCode,
                                ZipRegex = zipRegex,
                                CountryZipRule = countryZipRule
                            });
                        }
                    }
                    // The dictionary is swapped in whole, so readers outside the lock see either
                    // the empty map or the full one.
                    CountryZipDic = dic;
                }
                catch
                {
                }
            }
            
        }

        #endregion
    }

    //邮编集合
    class ZipClass
    {
        public string CountryCode { get; set; }
        public string ZipRegex { get; set; }
        public string CountryZipRule { get; set; }

    }
}
