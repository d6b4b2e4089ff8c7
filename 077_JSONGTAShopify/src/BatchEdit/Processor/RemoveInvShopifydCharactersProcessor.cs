/*
 * Cuts text down to characters in U+0000 to U+00FF while protecting image URLs. Each distinct img
 * src is first swapped for a numbered placeholder. CJK ideographs are then deleted, common
 * full-width punctuation is mapped to ASCII, and remaining characters above U+00FF are dropped.
 * Last, the placeholders are turned back into the saved URLs.
 */
using JSON.GTA.BatchEditBase;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace JSON.GTA.Shopify.BatchEdit.Processor
{
    /// <summary>
    /// 去除非法字符
    /// </summary>
    public class RemoveInvShopifydCharactersProcessor : TextProcessorBase<string>
    {
        /// <summary>
        ///     初始化一个文本处理器实例。
        /// </summary>
        /// <param name="isMultiline"> 是否是多行文本。 </param>
        public RemoveInvShopifydCharactersProcessor(bool isMultiline)
            : base(isMultiline)
        {
        }

        /// <summary>
        ///     获取处理文本的编辑控件的数据模板键值。
        /// </summary>
        public override string DataTemplateKey { get { return "NullDataTemplate"; } }

        /// <summary>
        ///     获取处理文本的显示名称。
        /// </summary>
        public override string Title { get { return "去除无效字符"; } }

        /// <summary>
        ///     获取参数的默认值。
        /// </summary>
        /// <returns> 参数的默认值。 </returns>
        protected override string GetArgumentDefault()
        {
            return string.Empty;
        }

        /// <summary>
        ///     获取完成对于的文本处理逻辑。
        /// </summary>
        /// <param name="value"> 操作前的值。 </param>
        /// <param name="argument"> 记录有对文本做处理需要的信息。 </param>
        /// <returns> 操作后的值。 </returns>
        protected override string Process(string value, string argument)
        {
            if (value is null)
            {
                // A null value yields the argument, whose default is an empty string.
                return argument;
            }

            // Group 2 captures the src value between matching quotes, single or double, through
            // the back-reference to group 1.
            var regImg = new Regex(@"<img.*?src=(['""])(.*?)\1.*?>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
            //过滤所有中文
            var regChinese = new Regex("[一-龥]+", RegexOptions.Multiline | RegexOptions.Singleline);


            //保存并替换所有图片url
            MatchCollection matches = regImg.Matches(value);
            var index = 0;
            var srcs = new List<string>();
            foreach (Match match in matches)
            {
                if (!string.IsNullOrWhiteSpace(match.Groups[2].Value)&&!srcs.Contains(match.Groups[2].Value))
                {
                    // string.Replace swaps every occurrence of the URL in the text, not only the
                    // one inside the tag. The placeholder is pure ASCII, so it survives the later
                    // filters. For example, the first URL becomes [@#$%]0].
                    value = value.Replace(match.Groups[2].Value, @"[@#$%]" +index + "]");
                    srcs.Add(match.Groups[2].Value);
                    index++;
                }

            }

            //过滤所有中文
            value = regChinese.Replace(value, "");

            // A blank text here cannot contain any placeholders, so skipping the restoration loses
            // no URLs.
            if (!string.IsNullOrWhiteSpace(value))
            {
                value = value.Replace("…", "...");
                value = value.Replace("，", ",");
                value = value.Replace("。", ".");
                value = value.Replace("、", ".");
                value = value.Replace("’", "'");
                value = value.Replace("–", "-");
                value = value.Replace("：", ":");
                // The ideographic space U+3000 becomes an ordinary space.
                value = value.Replace("\u3000", " ");

                // Removes every character above U+00FF, so any character not mapped above, such as
                // other full-width punctuation, disappears.
                var regAscii = new Regex(@"[^\x00-\xFF]");

                value = regAscii.Replace(value, "");

                //还原图片url
                var i = 0;
                foreach (var item in srcs)
                {
                    // The closing bracket after the index stops placeholder 1 from matching the
                    // start of placeholder 10.
                    var regi = new Regex(@"\[@#\$%\]" + i+@"\]");
                    // Placeholders are restored in the order they were created, so index i maps
                    // back to srcs[i].
                    value = regi.Replace(value, item);
                    i++;
                }
            }

            return value;
        }
    }
}
