/*
 * Rewrites a message with the first matching rule from a list of regex pattern and replacement
 * pairs. Rules come from the settable RegexConfigGenerator. When it is null, a built-in generator
 * reads Configs/zh-message.json under the base directory and keeps the parsed rules in the ASP.NET
 * cache. Translate tries the rules in order and stops at the first pattern that matches. If
 * anything fails, the exception is logged and the message is returned as it was given.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;

namespace MS.Shopee.Sdk2
{
    public static class MessageTranslator
    {
        private class DefaultRegexConfigGenerator : IRegexConfigGenerator
        {
            private const string Key = "DefaultRegexConfigGenerator";

            private static readonly string _file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configs", "zh-message.json");

            public static readonly IRegexConfigGenerator Default = new DefaultRegexConfigGenerator();

            public RegexConfig[] Generate()
            {
                RegexConfig[] configs = null;
                if (HttpRuntime.Cache != null)
                {
                    configs = (HttpRuntime.Cache[Key] as RegexConfig[]);
                    // An empty cached array counts as a miss, so the file is read again.
                    if (configs == null || configs.Length < 1)
                    {
                        configs = GetRegexConfigs(_file);
                        // Only a non-empty result is cached, so a missing or empty file is looked
                        // for again on every call.
                        if (configs != null && configs.Length != 0)
                        {
                            // The file dependency drops the entry when zh-message.json changes,
                            // and the entry also expires after eight hours without use.
                            HttpRuntime.Cache.Insert(Key, configs, new System.Web.Caching.CacheDependency(_file), System.Web.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromHours(8.0));
                        }
                    }
                }
                return configs ?? new RegexConfig[0];
            }

            private static RegexConfig[] GetRegexConfigs(string file)
            {
                if (File.Exists(file))
                {
                    string json = File.ReadAllText(file);
                    if (!string.IsNullOrWhiteSpace(json))
                    {
                        return JsonConvert.DeserializeObject<RegexConfig[]>(json);
                    }
                }
                return null;
            }
        }

        public static IRegexConfigGenerator RegexConfigGenerator
        {
            get;
            set;
        }

        public static string Translate(string message)
        {
            if (!string.IsNullOrWhiteSpace(message))
            {
                try
                {
                    RegexConfig[] configs = (RegexConfigGenerator ?? DefaultRegexConfigGenerator.Default).Generate();
                    if (configs != null)
                    {
                        foreach (RegexConfig item in configs)
                        {
                            if (Validity(item))
                            {
                                Regex regex = new Regex(item.Pattern);
                                if (regex.IsMatch(message))
                                {
                                    // Only the first matching rule applies, and it replaces every
                                    // match of its pattern: pattern code (\d+) with replacement
                                    // failure $1 turns code 42 into failure 42.
                                    message = regex.Replace(message, item.Replacement);
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception _Exception)
                {
                    // Any failure, such as a bad pattern or unreadable JSON, is written to the
                    // dated log, and the message is returned unchanged.
                    Log.WriteLog("DefaultRegexConfigGenerator", message, _Exception.ToString());
                }
            }
            return message;
        }

        private static bool Validity(RegexConfig item)
        {
            // Rules with a blank replacement are skipped, so no rule can delete matched text
            // outright.
            return item != null && !string.IsNullOrWhiteSpace(item.Pattern) && !string.IsNullOrWhiteSpace(item.Replacement);
        }
    }
}
