/*
 * Cleans HTML product detail content, with the mode fixed by the constructor flag. With the flag
 * set, each HTML detail loses runs of characters in the 一-龥 range. Common full-width punctuation
 * is mapped to ASCII, and any character above U+00FF is dropped. Image src URLs are swapped for
 * placeholders first, so they come through the filter intact. With the flag clear, double-quoted
 * style attributes and script blocks are removed instead. Both modes change the
 * ProductDetailNewForHtml items in place and return the same list.
 */
#region

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Utilities;

#endregion

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    internal class RemoveHtmlCharactersProcessor:DetailMultilingual<string>
    {
        /// <summary>
        /// True selects character cleaning, and false selects HTML attribute and script removal.
        /// </summary>
        private bool Isxxx;

        public RemoveHtmlCharactersProcessor(bool isxxx)
        {
            this.Isxxx = isxxx;
        }
        #region Overrides of ProcessorDefinition

        public override string DataTemplateKey
        {
            get { return "NullDataTemplate"; }
        }

        public override string Title
        {
            get { return Isxxx ? "去除无效字符" : "去除无效Html代码"; }
        }

        protected override string GetArgumentDefault()
        {
            #region 0


            return string.Empty;

            #endregion
        }
        #endregion

        #region Overrides of SubjectProcessor

        protected override List<ProductDetailNew> Convert(List<ProductDetailNew> value, string argument)
        {
            #region 0

            if (Isxxx)
            {
                // The list is processed only when IsEmptyAndGreaterThanZero passes. Other detail
                // types and null Contents are skipped item by item.
                if (value.IsEmptyAndGreaterThanZero())
                {
                    foreach (var oriStrItem in value)
                    {
                        var oriStr = oriStrItem as ProductDetailNewForHtml;
                        if (oriStr == null || oriStr.Contents == null)
                            continue;
                        // Group 1 captures the opening quote and \1 requires the same closing
                        // quote, so group 2 is the src value of a single- or double-quoted img
                        // tag.
                        var pattern = @"<img.*?src=(['""])(.*?)\1.*?>";
                        var op = RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline;
                        var rx = new Regex(pattern, op);

                        var rx2 = new Regex(@"[一-龥]+", RegexOptions.Multiline | RegexOptions.Singleline);
                        //再用正则筛选图片地址
                        var mc = rx.Matches(oriStr.Contents);

                        var i = 0;
                        var strList = new List<string>();
                        foreach (Match m in mc)
                        {
                            // Each distinct URL gets one index, in order of first appearance.
                            // string.Replace swaps every occurrence of that URL text anywhere in
                            // Contents. For example, `<img src="a.jpg">` becomes `<img
                            // src="[@#$%]0]">`.
                            if (!string.IsNullOrWhiteSpace(m.Groups[2].Value) && !strList.Contains(m.Groups[2].Value))
                            {
                                oriStr.Contents = oriStr.Contents.Replace(m.Groups[2].Value, @"[@#$%]" + i + "]");
                                strList.Add(m.Groups[2].Value);
                                i ++;
                            }
                        }

                        // The placeholder is all ASCII, so this step and the later above-U+00FF
                        // filter leave it intact.
                        oriStr.Contents = rx2.Replace(oriStr.Contents, "");
                        //同时把特殊字符替换掉
                        if (!string.IsNullOrWhiteSpace(oriStr.Contents))
                        {
                            // These mappings must run before the U+00FF filter below; otherwise
                            // the full-width punctuation would simply be deleted. For example,
                            // `说明，` loses 说明 to rx2, and then "，" becomes ",".
                            oriStr.Contents = oriStr.Contents.Replace("…", "...");
                            oriStr.Contents = oriStr.Contents.Replace("，", ",");
                            oriStr.Contents = oriStr.Contents.Replace("。", ".");
                            oriStr.Contents = oriStr.Contents.Replace("、", ".");
                            oriStr.Contents = oriStr.Contents.Replace("’", "'");
                            oriStr.Contents = oriStr.Contents.Replace("–", "-");
                            oriStr.Contents = oriStr.Contents.Replace("：",":");
                            oriStr.Contents = oriStr.Contents.Replace("\u3000", " ");
                            var replaceStrImj = new Regex(@"[^\x00-\xff]");
                            oriStr.Contents = replaceStrImj.Replace(oriStr.Contents, "");
                            var ttff = 0;
                            foreach (var strItem in strList)
                            {
                                // The closing bracket stops placeholder 1 from matching the start of
                                // placeholder 10. Placeholders are restored in the order they were
                                // made.
                                var rxtmj = new Regex(@"\[@#\$%\]"+ttff+@"\]");
                                // ttff follows the same order in which strList was filled, so
                                // placeholder n is restored to the nth distinct URL.
                                oriStr.Contents = rxtmj.Replace(oriStr.Contents, strItem);
                                ttff ++;
                            }
                        }
                    }
                }
                return value;
            }
            else
            {
                if (value.IsEmptyAndGreaterThanZero())
                {
                    foreach (var oriStr in value)
                    {
                        // Only double-quoted style attributes with a non-empty value are matched.
                        // Singleline lets a script block span several lines, and the lazy .*?
                        // stops at the first closing tag.
                        if (oriStr is ProductDetailNewForHtml && (oriStr as ProductDetailNewForHtml).Contents != null)
                        {
                            (oriStr as ProductDetailNewForHtml).Contents = Regex.Replace((oriStr as ProductDetailNewForHtml).Contents, "style=\"[^\"]+\"", "",
                                                                                    RegexOptions.IgnoreCase);
                            (oriStr as ProductDetailNewForHtml).Contents = Regex.Replace((oriStr as ProductDetailNewForHtml).Contents, @"<script[^>]*?>.*?</script>", "",
                                                                                         RegexOptions.IgnoreCase | RegexOptions.Singleline);
                        }
                    }
                }

                return value;
            }

            #endregion
        }

        protected override KeyValuePair<ReadOnlyCollection<DeTailLocale>, Locale> Process(KeyValuePair<ReadOnlyCollection<DeTailLocale>, Locale> value, string argument)
        {
            #region 0

            // Resolves to a base-class Convert overload that takes the detail-locale collection
            // pair, not to the list version above.
            return Convert(value, argument);

            #endregion
        }

        #endregion
    }
}
