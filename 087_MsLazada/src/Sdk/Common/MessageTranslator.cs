/*
 * Turns known English API error messages into Chinese text by running them through a list of regex
 * rules. Translate asks the configured generator, or the built-in list when none is set, for the
 * rules. It applies the first valid rule whose pattern matches and returns the message unchanged
 * when nothing matches or anything throws. Two generators are nested here. One returns a fixed
 * in-code list; the other reads rules from a JSON file under the application's Configs folder and
 * caches them in HttpRuntime.Cache.
 */
namespace Ms.Lazada.Sdk.Common
{
    using System;
    using System.Text.RegularExpressions;
    using Newtonsoft.Json;
    using System.IO;
    using System.Web;
    using System.Web.Caching;

    /// <summary>
    /// 消息转换器
    /// </summary>
    public static class MessageTranslator
    {
        /// <summary>
        /// 正则表达式配置生成器
        /// </summary>
        public static IRegexConfigGenerator RegexConfigGenerator { get; set; }

        /// <summary>
        /// 消息翻译
        /// </summary>
        /// <param name="message">原消息</param>
        /// <returns>结果</returns>
        public static string Translate(string message)
        {
            // Null, empty or whitespace messages skip translation and are returned as given.
            if (!string.IsNullOrWhiteSpace(message))
            {
                try
                {
                    // When RegexConfigGenerator is unset, the fixed list of
                    // ContentRegexConfigGenerator is used.
                    var regexGenerator = RegexConfigGenerator ?? ContentRegexConfigGenerator.Default;
                    var regexConfigs = regexGenerator.Generate();
                    if (regexConfigs != null)
                    {
                        foreach (var item in regexConfigs)
                        {
                            if (Validity(item))
                            {
                                // A new Regex is built per rule on every call. An invalid pattern
                                // throws here and lands in the catch, leaving the message
                                // untranslated.
                                var regex = new Regex(item.Pattern);
                                if (regex.IsMatch(message))
                                {
                                    // Replace rewrites every match, filling $1 and $2 from capture
                                    // groups. For "IMAGE_DIMENSION_BELOW_LOWER_LIMIT: height
                                    // [800], width [600]" the first built-in rule yields
                                    // 图片像素不能低于800*600.
                                    message = regex.Replace(message, item.Replacement);
                                    // Only the first matching rule is applied, so list order sets
                                    // precedence.
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    // Failures are logged and swallowed, so the caller still gets a string back.
                    Log.WriteLog("DefaultRegexConfigGenerator", message, exp.ToString());
                }
            }

            return message;
        }

        private static bool Validity(RegexConfig item)
        {
            // A rule with a blank Replacement is skipped, so no rule can map a match to empty
            // text.
            return item != null && !string.IsNullOrWhiteSpace(item.Pattern) && !string.IsNullOrWhiteSpace(item.Replacement);
        }

        /// <summary>
        /// Loads rules from Configs/zh-message.json under the application base directory and keeps
        /// them in the ASP.NET cache under Key.
        /// </summary>
        private class DefaultRegexConfigGenerator : IRegexConfigGenerator
        {
            private const string Key = "DefaultRegexConfigGenerator";

            private static readonly string _file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configs", "zh-message.json");

            public static readonly IRegexConfigGenerator Default = new DefaultRegexConfigGenerator();

            #region IRegexConfigGenerator Members

            public RegexConfig[] Generate()
            {
                RegexConfig[] regexConfigs = null;
                if (HttpRuntime.Cache != null)
                {
                    // The cache is checked on every call. A missing or empty entry triggers a file
                    // read.
                    regexConfigs = HttpRuntime.Cache[Key] as RegexConfig[];
                    if (regexConfigs == null || regexConfigs.Length < 1)
                    {
                        regexConfigs = GetRegexConfigs(_file);
                        // Empty or missing results are not cached, so while the file is absent or
                        // empty every call goes back to disk.
                        if (regexConfigs != null && regexConfigs.Length > 0)
                        {
                            // The CacheDependency evicts the entry when the file changes. The
                            // eight-hour sliding expiration evicts it after eight hours without
                            // access.
                            HttpRuntime.Cache.Insert(Key, regexConfigs, new CacheDependency(_file), Cache.NoAbsoluteExpiration, TimeSpan.FromHours(8));
                        }
                    }
                }

                // When HttpRuntime.Cache is null or no rules load, an empty array is returned
                // instead of null.
                return regexConfigs ?? new RegexConfig[0];
            }

            #endregion

            private static RegexConfig[] GetRegexConfigs(string @file)
            {
                if (File.Exists(@file))
                {
                    var json = File.ReadAllText(@file);
                    if (!string.IsNullOrWhiteSpace(json))
                    {
                        // Malformed JSON throws from DeserializeObject and propagates to the
                        // caller of Generate.
                        return JsonConvert.DeserializeObject<RegexConfig[]>(json);
                    }
                }

                return null;
            }
        }

        private class ContentRegexConfigGenerator : IRegexConfigGenerator
        {
            public static readonly IRegexConfigGenerator Default = new ContentRegexConfigGenerator();
            /// <summary>
            /// Literal brackets and parentheses are escaped as \\[ and \\(. In the promotion rule,
            /// $1 copies the promo id captured by ([^\\]]+).
            /// </summary>
            private static readonly RegexConfig[] RegexConfigs = new RegexConfig[]
                {
                    new RegexConfig {Pattern = "IMAGE_DIMENSION_BELOW_LOWER_LIMIT.+height.*\\[(\\d+)\\].*width.*\\[(\\d+)\\]", Replacement="图片像素不能低于$1*$2"},
                    new RegexConfig {Pattern = "E023: all tiers need to choose 1 item at least", Replacement="请选择至少一个赠品/样品"},
                    new RegexConfig {Pattern = "non_exist", Replacement="产品不存在"},
                    new RegexConfig {Pattern = "This promotion is conflicted with another promotion \\(promo id \\[([^\\]]+)\\]\\).", Replacement="此活动与其它活动($1)冲突"},
                };

            #region IRegexConfigGenerator Members

            public RegexConfig[] Generate()
            {
                // Returns the same static array on every call, so callers share one instance.
                return RegexConfigs;
            }

            #endregion
        }
    }

    /// <summary>
    /// One translation rule: Pattern is a .NET regular expression and Replacement may use $n group
    /// references. Both must be non-blank for Translate to try the rule.
    /// </summary>
    public class RegexConfig
    {
        public string Pattern { get; set; }
        public string Replacement { get; set; }
    }
}
