/*
 * Loads logistics company definitions and their per-channel settings from JSON files under the
 * application's bin/Config folder, and turns channel setting maps into typed configuration field
 * objects. GetLogisticsList reads each top-level company file, skips disabled companies, and
 * attaches channel details from a subfolder named after the company code. GetConfig reads one such
 * channel file and flattens its submit and print entries through JsonConvertConfigNew. The class
 * also holds extension helpers for writing and reading XML and for looking up values in ConfigInfo
 * collections by identity; the lookups differ in case handling and in how they treat missing,
 * duplicate and unparsable entries. The fixed config path is the only state held.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Garnevex.Logistics.Sdk.Enums;
using Garnevex.Logistics.Sdk.Model;
using Newtonsoft.Json;

namespace Garnevex.Logistics.Sdk.Common.Common
{
    /// <summary>
    /// Static, so its helpers can be used as extension methods; the config root is fixed from the
    /// base directory once and shared by both loaders.
    /// </summary>
    public static class CompanyInfoConfig
    {
        /// <summary>
        /// 配置文件根目录
        /// </summary>
        private static readonly string ConfigFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin", "Config");

        /// <summary>
        /// 获取物流公司集合列表
        /// </summary>
        /// <returns></returns>
        public static List<ILogisticsCompanyInfo> GetLogisticsList()
        {
            // The result starts empty and is returned as is when the folder is missing or holds no
            // JSON files, so callers get an empty list rather than null.
            var logisticsCompanyInfos = new List<ILogisticsCompanyInfo>();
            if (Directory.Exists(ConfigFile))
            {
                var dir = new DirectoryInfo(ConfigFile);
                // Only JSON files directly in the Config folder are read as company definitions;
                // channel files sit in per-company subfolders and are not picked up, because
                // GetFiles searches the top level by default.
                var files = dir.GetFiles("*.json");
                if (files.Length != 0)
                {
                    //循环获取到的文件信息
                    foreach (var item in files)
                    {
                        //若路径存在
                        if (File.Exists(item.FullName))
                        {
                            //读取文件
                            var result = File.ReadAllText(item.FullName);
                            // Any read or parse failure for a company or its channel files is
                            // rethrown, so one bad file aborts the whole load rather than skipping
                            // that company.
                            try
                            {
                                //Json转实体类
                                var info = JsonConvert.DeserializeObject<LogisticsCompanyInfo>(result);

                                // Disabled companies are dropped before their channel files are
                                // read, so they never appear in the result.
                                if (info.IsEnabled == false) continue;
                                ///解决不可作为文件名的字符
                                var nameTitle = new[] { "\t", "\\", "/", ":", "*", "?", "\"", "<", ">", "|" };

                                // Channels must be present on an enabled company, since the loop
                                // enumerates it directly.
                                foreach (var ch in info.Channels)
                                {
                                    var tetxTitle = ch?.Title;
                                    // Each listed character is removed, not replaced, so a title
                                    // like "A/B:C" looks up "ABC.json"; a null or empty title
                                    // leaves the name empty and the lookup becomes ".json" in the
                                    // company folder.
                                    if (!string.IsNullOrEmpty(tetxTitle))
                                        foreach (var rowTitle in nameTitle)
                                            tetxTitle = tetxTitle.Replace(rowTitle, "");

                                    //根目录 Config/PDD/1_BCC_退货[BCC]【商品申报开关配置】.json
                                    var channelJsonFileFullName = Path.Combine(ConfigFile, info.Code.ToString(), tetxTitle + ".json");
                                    // A missing channel file is not an error; that channel simply
                                    // keeps whatever Details came from the company file.
                                    if (File.Exists(channelJsonFileFullName))
                                        try
                                        {
                                            var channelJsonText = File.ReadAllText(channelJsonFileFullName);
                                            // The file is read even for a null channel, but its
                                            // contents are kept only when there is a channel
                                            // object to attach them to.
                                            if (ch != null) ch.Details = JsonConvert.DeserializeObject<JsonChannelDetails>(channelJsonText);
                                        }
                                        catch (Exception exception)
                                        {
                                            throw;
                                        }
                                }

                                // A company is added only after all its channel details are
                                // attached, so each returned entry is complete.
                                logisticsCompanyInfos.Add(info);
                            }
                            catch (Exception exception)
                            {
                                throw;
                            }
                        }
                    }
                }
            }

            return logisticsCompanyInfos;
        }

        /// <summary>
        /// 获取物流公司对应渠道的配置集合
        /// </summary>
        /// <param name="companyCode">物流公司编码</param>
        /// <param name="channleName">渠道名称</param>
        /// <returns></returns>
        public static List<LogisticsConfig> GetConfig(LogisticsCompanyEnum companyCode, string channleName)
        {
            var configs = new List<LogisticsConfig>();
            // Unlike GetLogisticsList, the channel name is not stripped of file-name characters
            // here, so callers must pass the name as it appears on disk, such as an
            // already-cleaned title.
            var fileFullName = Path.Combine(ConfigFile, companyCode.ToString(), channleName + ".json");
            // A missing file, or a document that deserializes to null, yields an empty list.
            if (File.Exists(fileFullName))
            {
                var config = JsonConvert.DeserializeObject<JsonChannelDetails>(File.ReadAllText(fileFullName));
                if (config != null)
                {
                    // Submit entries are added before print entries, so the list holds all submit
                    // fields followed by all print fields, each group in file order.
                    var sConfigs = JsonConvertConfigNew(config.SubmitConfig);
                    if (sConfigs != null && sConfigs.Count > 0)
                        configs.AddRange(sConfigs);

                    var pConfigs = JsonConvertConfigNew(config.PrintConfig);
                    if (pConfigs != null && pConfigs.Count > 0)
                        configs.AddRange(pConfigs);
                }
            }

            return configs;
        }

        /// <summary>
        /// Json转配置集合
        /// </summary>
        /// <param name="jsonCofig"></param>
        /// <returns></returns>
        [Obsolete("之前的方法保留，使用下面的方法")]
        private static List<LogisticsConfig> JsonConvertConfig(JsonConfigMap[] jsonCofig)
        {
            // Builds the same field objects as JsonConvertConfigNew but never sets
            // DisplayPosition, so fields made here keep their default position.
            var resultList = new List<LogisticsConfig>();
            if (jsonCofig != null && jsonCofig.Length > 0)
            {
                foreach (var item in jsonCofig)
                {
                    ConfigTypeEnum configType;
                    // An unrecognised group falls back to the logistics type, the same as Submit.
                    switch (item.Group)
                    {
                        case LpsConfigGroupEnum.Authorization:
                            configType = ConfigTypeEnum.授权;
                            break;
                        case LpsConfigGroupEnum.Submit:
                            configType = ConfigTypeEnum.物流;
                            break;
                        case LpsConfigGroupEnum.Print:
                            configType = ConfigTypeEnum.打印;
                            break;
                        default:
                            configType = ConfigTypeEnum.物流;
                            break;
                    }

                    // Display types without a case here add nothing to the list; the boolean
                    // derived from InputMode is true only for Input.
                    switch (item.DisplayType)
                    {
                        case LpsConfigDisplayTypeEnum.String:
                            var s = new ConfigString(item.Title, item.Code, configType, null, null, item.Rule, item.InputMode == LpsConfigInputModeEnum.Input, false);
                            resultList.Add(s);
                            break;

                        case LpsConfigDisplayTypeEnum.Int:
                            // Integer fields receive int.MaxValue and 0 as their numeric
                            // arguments, while decimal fields below receive 99999 and 0.01.
                            var ci = new ConfigInt(item.Title, item.Code, configType, int.MaxValue, 0, item.InputMode == LpsConfigInputModeEnum.Input, false, "", item.Rule);
                            resultList.Add(ci);
                            break;

                        case LpsConfigDisplayTypeEnum.Dec:
                            var d = new ConfigDecimal(item.Title, item.Code, configType, 99999m, 0.01M, item.InputMode == LpsConfigInputModeEnum.Input, false, "", item.Rule);
                            resultList.Add(d);
                            break;

                        case LpsConfigDisplayTypeEnum.Date:
                            var dt = new ConfigDateTime(item.Title, item.Code, configType, item.InputMode == LpsConfigInputModeEnum.Input, false, "", item.Rule);
                            resultList.Add(dt);
                            break;

                        case LpsConfigDisplayTypeEnum.Select:
                            var selects = new List<SelectOption>();
                            // Options must be non-null for Select and Radio entries; each option's
                            // Title becomes the shown name and its Code the stored value, and the
                            // flag after the input-mode flag is true only when Rule has
                            // non-whitespace text.
                            foreach (var option in item.Options)
                                selects.Add(new SelectOption { Name = option.Title, Value = option.Code });
                            var sc = new ConfigSelect(item.Title, item.Code, selects, configType, item.InputMode == LpsConfigInputModeEnum.Input, !string.IsNullOrWhiteSpace(item.Rule), item.Tooltip, item.Rule);
                            resultList.Add(sc);
                            break;

                        case LpsConfigDisplayTypeEnum.Address:
                            var adr = new ConfigAddress(item.Title, item.Code, false, configType, item.InputMode == LpsConfigInputModeEnum.Input, fixedAddress: true);
                            resultList.Add(adr);
                            break;

                        case LpsConfigDisplayTypeEnum.Link:
                            // Link fields are always created under the authorization type whatever
                            // their group, and receive the raw InputMode and the entry's Value
                            // instead of the derived flag.
                            var link = new ConfigHyperlink(item.Title, item.Code, ConfigTypeEnum.授权, true, false, "", item.Value, item.InputMode);
                            resultList.Add(link);
                            break;

                        case LpsConfigDisplayTypeEnum.Radio:
                            var radios = new List<SelectOption>();
                            foreach (var option in item.Options)
                                radios.Add(new SelectOption { Name = option.Title, Value = option.Code });
                            var radio = new ConfigRadio(item.Title, item.Code, radios, configType, item.InputMode == LpsConfigInputModeEnum.Input, !string.IsNullOrWhiteSpace(item.Rule), item.Tooltip, item.Rule);
                            resultList.Add(radio);
                            break;
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// Mapping used by GetConfig: each JSON entry becomes a typed field object with its
        /// DisplayPosition copied on; a null or empty array yields an empty list.
        /// </summary>
        private static List<LogisticsConfig> JsonConvertConfigNew(JsonConfigMap[] jsonCofig)
        {
            var resultList = new List<LogisticsConfig>();
            if (jsonCofig != null && jsonCofig.Length > 0)
            {
                foreach (var item in jsonCofig)
                {
                    ConfigTypeEnum configType;
                    switch (item.Group)
                    {
                        case LpsConfigGroupEnum.Authorization:
                            configType = ConfigTypeEnum.授权;
                            break;

                        case LpsConfigGroupEnum.Submit:
                            configType = ConfigTypeEnum.物流;
                            break;

                        case LpsConfigGroupEnum.Print:
                            configType = ConfigTypeEnum.打印;
                            break;

                        default:
                            configType = ConfigTypeEnum.物流;
                            break;
                    }

                    // Stays null for a display type without a case, which is how unknown types are
                    // skipped below.
                    LogisticsConfig logisticsConfig = null;
                    switch (item.DisplayType)
                    {
                        case LpsConfigDisplayTypeEnum.String:

                            logisticsConfig = new ConfigString(item.Title, item.Code, configType, null, null, item.Rule, item.InputMode == LpsConfigInputModeEnum.Input, false);

                            break;

                        case LpsConfigDisplayTypeEnum.Int:

                            logisticsConfig = new ConfigInt(item.Title, item.Code, configType, int.MaxValue, 0, item.InputMode == LpsConfigInputModeEnum.Input, false, "", item.Rule);

                            break;

                        case LpsConfigDisplayTypeEnum.Dec:

                            logisticsConfig = new ConfigDecimal(item.Title, item.Code, configType, 99999m, 0.01M, item.InputMode == LpsConfigInputModeEnum.Input, false, "", item.Rule);
                            break;

                        case LpsConfigDisplayTypeEnum.Date:

                            logisticsConfig = new ConfigDateTime(item.Title, item.Code, configType, item.InputMode == LpsConfigInputModeEnum.Input, false, "", item.Rule);

                            break;

                        case LpsConfigDisplayTypeEnum.Select:
                            var selects = new List<SelectOption>();
                            foreach (var option in item.Options)
                                selects.Add(new SelectOption { Name = option.Title, Value = option.Code });
                            logisticsConfig = new ConfigSelect(item.Title, item.Code, selects, configType, item.InputMode == LpsConfigInputModeEnum.Input, !string.IsNullOrWhiteSpace(item.Rule), item.Tooltip, item.Rule);

                            break;

                        case LpsConfigDisplayTypeEnum.Address:

                            logisticsConfig = new ConfigAddress(item.Title, item.Code, false, configType, item.InputMode == LpsConfigInputModeEnum.Input, fixedAddress: true);

                            break;

                        case LpsConfigDisplayTypeEnum.Link:

                            logisticsConfig = new ConfigHyperlink(item.Title, item.Code, ConfigTypeEnum.授权, true, false, "", item.Value, item.InputMode);

                            break;

                        case LpsConfigDisplayTypeEnum.Radio:
                            var radios = new List<SelectOption>();
                            foreach (var option in item.Options)
                                radios.Add(new SelectOption { Name = option.Title, Value = option.Code });
                            logisticsConfig = new ConfigRadio(item.Title, item.Code, radios, configType, item.InputMode == LpsConfigInputModeEnum.Input, !string.IsNullOrWhiteSpace(item.Rule), item.Tooltip, item.Rule);

                            break;
                    }
                    if (logisticsConfig != null)
                    {
                        // DisplayPosition is set on every created field after construction; this
                        // is what separates this mapping from JsonConvertConfig.
                        logisticsConfig.DisplayPosition = item.DisplayPosition;
                        resultList.Add(logisticsConfig);
                    }
                }
            }
            return resultList;
        }

        #region Xml扩展

        /// <summary>
        /// Xml属性赋值
        /// </summary>
        public static void CreateArrtibuteString(this XmlWriter writer, string name, string value)
        {
            // Blank or whitespace-only values write no attribute at all, so a later
            // GetAttributeValue call returns null for them rather than an empty string.
            if (!string.IsNullOrWhiteSpace(value))
                writer.WriteAttributeString(name, value);
        }

        /// <summary>
        /// 获取节点属性
        /// </summary>
        public static string GetAttributeValue(this XmlNode node, string name)
        {
            // A null node or an absent attribute returns null.
            if (node != null)
            {
                var att = node.Attributes[name];
                if (att != null)
                    return att.Value;
            }

            return null;
        }

        /// <summary>
        /// 获取节点值
        /// </summary>
        public static string GetElementInnerText(this XmlDocument document, string tagName)
        {
            if (document != null)
            {
                var elements = document.GetElementsByTagName(tagName);
                // Only the first element with the tag, in document order, is read, and its text is
                // trimmed, e.g. "  abc " gives "abc".
                if (elements.Count >= 1)
                {
                    string val = elements[0].InnerText;
                    if (!string.IsNullOrWhiteSpace(val))
                        return val.Trim();
                }
            }

            // Missing elements and blank text both give an empty string, not null, unlike
            // GetAttributeValue.
            return string.Empty;
        }

        /// <summary>
        /// 写节点
        /// </summary>
        public static void WriteElement(this XmlWriter writer, string name, string value)
        {
            // Blank values skip the element entirely, so an empty element is never written.
            if (!string.IsNullOrWhiteSpace(value))
                writer.WriteElementString(name, value);
        }

        #endregion Xml扩展

        #region 集合扩展

        /// <summary>
        /// Key and value share one type; a missing key returns default(T), e.g. null for strings.
        /// </summary>
        public static T TryGetValue<T>(this Dictionary<T, T> configValues, T key)
        {
            var value = default(T);
            return configValues.TryGetValue(key, out value) ? value : default(T);
        }

        /// <summary>
        /// 取值方法
        /// </summary>
        public static T TryGetValue<T>(this IEnumerable<ConfigInfo> configs, string key) where T : class, new()
        {
            // Matching lowercases both sides and trims only the key, so " Token " finds an entry
            // with Identity "token" but not one with Identity "token "; the first match wins when
            // several share an identity.
            var item = configs.FirstOrDefault(x => x.Identity.ToLower().Equals(key.Trim().ToLower()));
            // A value already of type T is returned as is; anything else has its string form
            // parsed as JSON into T.
            if (item != null && item.ConfigValue is T) return (T)item.ConfigValue;

            try
            {
                // Any exception in this block is swallowed, and a fresh T is returned instead.
                return JsonConvert.DeserializeObject<T>(item?.ConfigValue.ToString());
            }
            catch (Exception exception)
            {
            }

            return new T();
        }

        public static string GetConfig(this IRequestSubData requestSubLogisticsData, string Identity, string defaultValue = "")
        {
            // Exact, case-sensitive match; more than one entry with the same Identity makes
            // SingleOrDefault throw, while a missing entry or null value returns defaultValue.
            return requestSubLogisticsData.ConfigInfo.SingleOrDefault(c => c.Identity == Identity)?.ConfigValue?.ToString() ?? defaultValue;
        }

        public static decimal GetDecimalConfig(this IRequestSubData requestSubLogisticsData, string Identity, decimal defaultValue = 0)
        {
            // A missing or unparsable value returns defaultValue.
            decimal value;
            // The string is parsed with the current culture, so "1,5" and "1.5" can read
            // differently depending on the thread culture.
            return decimal.TryParse(requestSubLogisticsData.GetConfig(Identity), out value) ? value : defaultValue;
        }

        public static string GetConfig(this IRequestPrintData requestPrintData, string Identity, string defaultValue = "")
        {
            // Same lookup as the sub-data overload, but over the ConfigInfos of a print request.
            return requestPrintData.ConfigInfos.SingleOrDefault(c => c.Identity == Identity)?.ConfigValue?.ToString() ?? defaultValue;
        }

        /// <summary>
        /// 取值方法
        /// </summary>
        public static string TryGetValue(this IEnumerable<ConfigInfo> configs, string key)
        {
            var item = configs.FirstOrDefault(x => x.Identity.ToLower().Equals(key.Trim().ToLower()));
            // Missing entries and null values both give an empty string.
            return item == null || item.ConfigValue == null ? string.Empty : item.ConfigValue.ToString();
        }

        /// <summary>
        /// 取值方法
        /// </summary>
        public static bool TryGetValueBool(this IEnumerable<ConfigInfo> configs, string key)
        {
            var item = configs.FirstOrDefault(x => x.Identity.ToLower().Equals(key.Trim().ToLower()));
            if (item == null || item.ConfigValue == null)
                return false;

            var result = false;
            // Only "true" or "false" in any letter case parse; anything else, such as "1" or
            // "yes", leaves the result false.
            bool.TryParse(item.ConfigValue.ToString(), out result);
            return result;
        }

        /// <summary>
        /// 取值方法
        /// </summary>
        public static double TryGetValueNumber(this IEnumerable<ConfigInfo> configs, string key)
        {
            var item = configs.FirstOrDefault(x => x.Identity.ToLower().Equals(key.Trim().ToLower()));
            if (item == null || item.ConfigValue == null)
                return 0;

            var result = 0D;
            // Parsing uses the current culture and leaves 0 on failure, so a missing, null or
            // unparsable value all read as 0.
            double.TryParse(item.ConfigValue.ToString(), out result);
            return result;
        }

        /// <summary>
        /// 获取配置的decimal
        /// </summary>
        public static decimal TryGetDecimal(this IEnumerable<ConfigInfo> configs, string key)
        {
            // The value passes through double, so it carries double precision, and a double
            // outside decimal range makes the cast throw OverflowException.
            return (decimal)TryGetValueNumber(configs, key);
        }

        /// <summary>
        /// 取值方法
        /// </summary>
        public static ConfigInfo TryGetConfigInfo(this IEnumerable<ConfigInfo> configs, string key)
        {
            // Returns null when no identity matches, using the same trimmed, case-insensitive
            // rule.
            return configs.FirstOrDefault(x => x.Identity.ToLower().Equals(key.Trim().ToLower()));
        }

        #endregion 集合扩展
    }
}
