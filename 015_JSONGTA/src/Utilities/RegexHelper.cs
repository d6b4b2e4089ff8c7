/*
 * Checks strings against a fixed table of named regular expressions and builds Chinese-language
 * user messages when a check fails. The static constructor fills a dictionary from RegexKinds to
 * pattern text once. IsMatch looks up a pattern and runs it, and Verify, a string extension, uses
 * it after checking emptiness and length bounds. Verify stops at the first failing kind and
 * returns that kind's message through its out parameter. Replace is a separate helper that applies
 * a pattern supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace JSON.GTA.Utilities
{
    public static class RegexHelper
    {
        /// <summary>
        /// Maps each kind to its pattern text. It is written only in the static constructor and
        /// read by IsMatch.
        /// </summary>
        static readonly Dictionary<RegexKinds, string> _regexKinds;

        static RegexHelper()
        {
            _regexKinds = new Dictionary<RegexKinds, string>();
            _regexKinds[RegexKinds.IsEmail] = @"^[\w-]+(\.[\w-]+)*@[\w-]+(\.[\w-]+)+$";
            _regexKinds[RegexKinds.HasEmail] = @"^.+[\w-]+(\.[\w-]+)*@[\w-]+(\.[\w-]+)+.";
            // Anchored at both ends, so the whole input must be an http or https link, with no
            // text around it.
            _regexKinds[RegexKinds.IsURL] = @"^http[s]{0,1}:\/\/([\w.]+\/?)\S*$";
            _regexKinds[RegexKinds.WebSite] = @"^http[s]?:\/\/[\w-]+(\.[\w-]+)+(\/\S*)?$";
            // Not anchored and the scheme is optional, so any dotted word such as "a.b" anywhere
            // in the input counts as a match.
            _regexKinds[RegexKinds.HasURL] = @"(http\:\/\/){0,1}([\w-]+\.)+[\w-]+(\/[\w\- \.\/\?\%\&\=\#]*)?";
            // \7 refers back to group 7, the opening quote, so a quoted attribute value must close
            // with the same quote character it opened with.
            _regexKinds[RegexKinds.HasHTML] = @"<(\/\s*)?((\w+:)?\w+)(\w+(\s*=\s*(([""'])(\\[""'tbnr]|[^\7])*?\7|\w+)|.{0})|\s)*?(\/\s*)?>";
            // Greedy and unanchored, so any input with a "<" followed later on the same line by a
            // ">" matches.
            _regexKinds[RegexKinds.HasAttrMarkup] = @"<.*>";
            _regexKinds[RegexKinds.IsEnglish] = @"^[A-Za-z\d\.\~\!\%\#\^\&\*\ \'\""\:\;\?\,\+\-\=\_]+$";
            // Same pattern as IsNotChinese: ASCII only. The * also accepts an empty string.
            _regexKinds[RegexKinds.IsKeyword] = @"^[\x00-\x7F]*$";
            _regexKinds[RegexKinds.HasDou] = @"^[^\,\;]+$";
            // Covers every code point from U+0391 to U+FFE5, which spans the Greek, Cyrillic and
            // CJK blocks among others.
            _regexKinds[RegexKinds.IsChinese] = @"^[\u0391-\uFFE5]+$";
            _regexKinds[RegexKinds.IsNotChinese] = @"^[\x00-\x7F]*$";
            _regexKinds[RegexKinds.IsEnLetter] = @"^[A-Za-z]+$";
            // In .NET, \d matches any Unicode decimal digit, while CheckAscii's [0-9] accepts only
            // ASCII digits.
            _regexKinds[RegexKinds.IsNumber] = @"^\d+$";
            _regexKinds[RegexKinds.CheckAscii] = @"^[0-9]+$";
            _regexKinds[RegexKinds.IsInt] = @"^[\-\+]?\d+$";
            // "12" and "1.5" match. ".5", "1." and "-1" fail, because digits are required on both
            // sides of the dot and no sign is allowed.
            _regexKinds[RegexKinds.IsFloat] = @"^\d+(\.?\d+)?$";
            // Accepts the first 256 code points, which is Latin-1 rather than only ASCII, and also
            // accepts an empty string.
            _regexKinds[RegexKinds.IsContent] = @"^[\x00-\xFF]*$";
            // Allows ASCII plus the listed symbols, and needs at least one character.
            _regexKinds[RegexKinds.IsAttrVal] = @"^[\x00-\x7F㎡≤≥‰±℃℉°μΩé\u00b3]+$";
            // The lazy .*? stops at the first closing tag. Without Singleline, . does not cross
            // line breaks, so a widget body spanning lines does not match.
            _regexKinds[RegexKinds.IsModule] = @"<kse:widget[^\/>]*(\/>|>.*?<\/kse:widget>)";
        }

        public static bool IsMatch(RegexKinds regexKind, string input)
        {
            string regex;
            // A kind missing from the table yields false rather than an exception. Regex.IsMatch
            // throws on null input, so callers must pass a non-null string.
            return _regexKinds.TryGetValue(regexKind, out regex) && Regex.IsMatch(input, regex);
        }

        /// <summary>
        /// A blank or whitespace-only pattern returns the content unchanged. Otherwise every match
        /// is replaced, and NewStr may use substitutions such as $1.
        /// </summary>
        public static string Replace(string content, string regex, string NewStr)
        {
            if (!string.IsNullOrWhiteSpace(regex))
            {
                return Regex.Replace(content, regex, NewStr);
            }
            return content;
        }

        /// <summary>
        /// 验证输入。
        /// </summary>
        /// <param name="input">待验证的输入。</param>
        /// <param name="outMessage">输出的提示信息。</param>
        /// <param name="displayName">属性的显示名称。</param>
        /// <param name="minLength">输入的最小长度。</param>
        /// <param name="maxLength">输入的最大长度。</param>
        /// <param name="regexKinds">正则表达式类型群。</param>
        public static bool Verify(this string input, out string outMessage, string displayName, int minLength, int maxLength, params RegexKinds[] regexKinds)
        {
            // Null and empty input are handled before any length or pattern check. If minLength is
            // 0, an empty input skips all checks and reaches the success path at the end, whatever
            // kinds were requested.
            if (string.IsNullOrEmpty(input))
            {
                if (minLength > 0)
                {
                    outMessage = displayName + "不能为空";
                    return false;
                }
            }
            else
            {
                // Length counts UTF-16 units. For example, with minLength 6, "abc" fails with a
                // message that 3 characters are missing. With maxLength 10, a 12-character input
                // fails with a message that it is 2 over.
                if (input.Length < minLength)
                {
                    outMessage = displayName + "请输入不少于 " + minLength + " 个字符，还差 " + (minLength - input.Length) + " 个字符";
                    return false;
                }
                else if (input.Length > maxLength)
                {
                    outMessage = displayName + "请输入不超过 " + maxLength + " 个字符，已超过 " + (input.Length - maxLength) + " 个字符";
                    return false;
                }
                else if (_regexKinds != null)
                {
                    // Kinds are tested in the order they are passed, and the first one that fails
                    // decides the message. An empty params array passes.
                    foreach (var regexKind in regexKinds)
                    {
                        if (!IsMatch(regexKind, input))
                        {
                            // Kinds with no case here, such as WebSite, CheckAscii and IsModule,
                            // fall through to the generic invalid-character message below.
                            switch (regexKind)
                            {
                                case RegexKinds.IsEmail:
                                    {
                                        outMessage = displayName + "请输入有效的邮箱。例：user@mail.example";
                                        return false;
                                    }
                                case RegexKinds.HasEmail:
                                    {
                                        outMessage = displayName + "请输入包含有效的邮箱的字符。例：user@mail.example";
                                        return false;
                                    }
                                case RegexKinds.IsURL:
                                    {
                                        outMessage = displayName + "请输入有效的链接。例：http://www.site.example/";
                                        return false;
                                    }
                                case RegexKinds.HasURL:
                                    {
                                        outMessage = displayName + "请输入包含有效的链接的字符。例：http://www.site.example/";
                                        return false;
                                    }
                                case RegexKinds.HasHTML:
                                    {
                                        outMessage = displayName + "请输入HTML格式";
                                        return false;
                                    }
                                case RegexKinds.HasAttrMarkup:
                                    {
                                        outMessage = displayName + "请输入“<任意字符>”";
                                        return false;
                                    }
                                case RegexKinds.IsEnglish:
                                    {
                                        outMessage = displayName + "请输入26字母、数字、空格或 . ~ ! % # ^ & *  ' \" : ; ? , + - = _";
                                        return false;
                                    }
                                case RegexKinds.IsKeyword:
                                    {
                                        outMessage = displayName + "请输入英文字符";
                                        return false;
                                    }
                                case RegexKinds.HasDou:
                                    {
                                        outMessage = displayName + "请输入非逗号或分号";
                                        return false;
                                    }
                                case RegexKinds.IsChinese:
                                    {
                                        outMessage = displayName + "请输入中文字符";
                                        return false;
                                    }
                                case RegexKinds.IsNotChinese:
                                    {
                                        outMessage = displayName + "请输入英文字符";
                                        return false;
                                    }
                                case RegexKinds.IsEnLetter:
                                    {
                                        outMessage = displayName + "请输入26个字母";
                                        return false;
                                    }
                                case RegexKinds.IsNumber:
                                    {
                                        outMessage = displayName + "请输入正整数";
                                        return false;
                                    }
                                case RegexKinds.IsInt:
                                    {
                                        outMessage = displayName + "请输入整数";
                                        return false;
                                    }
                                case RegexKinds.IsFloat:
                                    {
                                        outMessage = displayName + "请输入数字";
                                        return false;
                                    }
                                case RegexKinds.IsContent:
                                    {
                                        outMessage = displayName + "请输入ASCII字符";
                                        return false;
                                    }
                                case RegexKinds.IsAttrVal:
                                    {
                                        outMessage = displayName + "请输入英文字符或 ㎡ ≤ ≥ ‰ ± ℃ ℉ ° μ Ω é ³";
                                        return false;
                                    }
                            }
                            outMessage = displayName + "包含无效的字符";
                            return false;
                        }
                    }
                }
            }
            // On success, outMessage is set to an empty string, so callers always receive a
            // non-null message.
            outMessage = string.Empty;
            return true;
        }
    }
}
