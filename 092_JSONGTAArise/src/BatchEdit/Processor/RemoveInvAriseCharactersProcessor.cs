/*
 * Strips characters outside Latin-1 from product text while keeping image addresses intact.
 * Process first swaps each distinct img src for a numbered placeholder. It then deletes runs of
 * common Chinese characters, maps a few full-width punctuation marks to ASCII and drops everything
 * above U+00FF. Finally it puts the saved addresses back in their original order. The argument
 * matters only when the input is null, in which case it is returned as is.
 */
using JSON.GTA.BatchEditBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace JSON.GTA.Arise.BatchEdit.Processor
{
    public class RemoveInvAriseCharactersProcessor : TextProcessorBase<string>
    {
        public RemoveInvAriseCharactersProcessor(bool isMultiline)
            : base(isMultiline)
        {
        }
        public override string DataTemplateKey
        {
            get { return "NullDataTemplate"; }
        }

        public override string Title
        {
            get { return "去除无效字符"; }
        }

        protected override string GetArgumentDefault()
        {
            return string.Empty;
        }

        protected override string Process(string value, string argument)
        {
            if (value == null)
                return argument;

            //得到所有图片地址
            Regex regImg = new Regex(@"<img.*?src=(['""])(.*?)\1.*?>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);

            //纯中文
            Regex regChn = new Regex(@"[\u4e00-\u9fa5]+", RegexOptions.Multiline | RegexOptions.Singleline);

            // Placeholders are made only of ASCII characters, so they survive both removal passes.
            // The src text is replaced throughout the whole value, not only inside the tag.
            MatchCollection matches = regImg.Matches(value);

            int i = 0;
            var srcs = new List<string>();
            foreach (Match match in matches)
            {
                // Blank and repeated sources get no new number, so the entry at index i of srcs
                // always matches placeholder i. Example: <img src='a/图.jpg'>你好，ok becomes <img
                // src='[@#$%]0]'>,ok after the passes, and then <img src='a/图.jpg'>,ok.
                if (!string.IsNullOrWhiteSpace(match.Groups[2].Value) && !srcs.Contains(match.Groups[2].Value))
                {
                    value = value.Replace(match.Groups[2].Value, "[@#$%]" + i + "]");
                    srcs.Add(match.Groups[2].Value);
                    i++;
                }
            }
            value = regChn.Replace(value, "");
            //替换剩余中文字符
            if (!string.IsNullOrWhiteSpace(value))
            {
                value = value.Replace("…", "...");
                value = value.Replace("，", ",");
                value = value.Replace("。", ".");
                value = value.Replace("、", ".");
                value = value.Replace("’", "'");
                value = value.Replace("–", "-");
                value = value.Replace("：", ":");
                value = value.Replace("　", " ");
                Regex regInvChars = new Regex("[^\x00-\xFF]");
                value = regInvChars.Replace(value, "");
                i = 0;
                foreach (string src in srcs)
                {
                    // The closing bracket after the index keeps placeholder 1 from matching the front of
                    // placeholder 10, 11 and so on.
                    Regex regSrc = new Regex(@"\[@#\$%\]" + i + @"\]");
                    value = regSrc.Replace(value, src);
                    i++;
                }
            }
            return value;
        }
    }
}
