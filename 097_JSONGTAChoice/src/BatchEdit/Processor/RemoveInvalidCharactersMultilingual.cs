/*
 * Strips Chinese ideographs and every other character outside U+0000–U+00FF from a subject string.
 * Some full-width punctuation is first turned into ASCII equivalents, and img src URLs are
 * shielded by placeholders and put back afterwards.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    /// <summary>
    /// 去除无效字符
    /// </summary>
    internal class RemoveInvalidCharactersMultilingual : SubjectMultilingual<string>
    {
        public override string DataTemplateKey
        {
            get
            {
                return "NullDataTemplate";
            }
        }


        public override string Title
        {
            get
            {
                return "去除无效字符";
            }
        }


        protected override string GetArgumentDefault()
        {
            return string.Empty;
        }

        protected override string ConvertString(string value, string argument)
        {
            // A null subject gets the argument instead, an empty string by default.
            if (value == null) return argument;
            var reImages = new Regex(@"<img.*?src=(['""])(.*?)\1.*?>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
            var reOthers = new Regex(@"[一-龥]+", RegexOptions.Multiline | RegexOptions.Singleline);
            var ms = reImages.Matches(value);
            int i = 0;
            var hasl = new List<string>();
            // Each distinct non-blank src is replaced with [@#$%] plus a running index so URLs
            // survive the stripping below: sources a.jpg and b.jpg become [@#$%]0 and [@#$%]1.
            foreach (Match item in ms)
            {
                if (!string.IsNullOrWhiteSpace(item.Groups[2].Value) && !hasl.Contains(item.Groups[2].Value))
                {
                    value = value.Replace(item.Groups[2].Value, "[@#$%]" + i);
                    hasl.Add(item.Groups[2].Value);
                    i++;
                }
            }
            value = reOthers.Replace(value, "");
            if (!string.IsNullOrWhiteSpace(value))
            {
                value = value.Replace("…", "...");
                value = value.Replace("，", ",");
                value = value.Replace("。", ".");
                value = value.Replace("、", ".");
                value = value.Replace("’", "'");
                value = value.Replace("–", "-");
                value = value.Replace("：", ":");
                value = value.Replace("\u3000", " ");

                // Anything beyond \xff is deleted, which is why the punctuation above is mapped
                // first.
                var reEx = new Regex(@"[^\x00-\xff]");
                value = reEx.Replace(value, "");
                int markerIndex = 0;
                foreach (var item in hasl)
                {
                    // The \b after the index keeps [@#$%]1 from matching the start of [@#$%]10.
                    var reExA = new Regex(@"\[@#\$%\]" + markerIndex + @"\b");
                    value = reExA.Replace(value, item);
                    markerIndex++;
                }
            }
            return value;
        }

        protected override KeyValuePair<List<ChoiceProductSubject>, Locale> Process(KeyValuePair<List<ChoiceProductSubject>, Locale> value, string argument)
        {
            // Process forwards the subject list and locale to a ConvertString overload for pairs.
            return ConvertString(value, argument);
        }
    }
}
