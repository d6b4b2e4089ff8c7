/*
 * Removes the first img tag found in a description. Matching is case-sensitive on the tag and
 * attribute names.
 */
using System;
using System.Text.RegularExpressions;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Arise.BatchEdit.Processor
{
    internal class RemoveImageInDetailFirst : TextProcessorBase<string>
    {
        public RemoveImageInDetailFirst(bool isMultiline)
            : base(isMultiline)
        {
        }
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
                return "仅移除第一张图片";
            }
        }
        protected override string GetArgumentDefault()
        {
            return string.Empty;
        }
        protected override string Process(string value, string argument)
        {
            // Without IgnoreCase, <IMG or SRC= is not matched. Quoted and unquoted src values both
            // match, as do self-closing tags.
            Regex reImg = new Regex(@"<img\b[^<>]*?\bsrc[\s\t\r\n]*=[\s\t\r\n]*[""']?[\s\t\r\n]*(?<imgUrl>[^\s\t\r\n""'<>]*)[^<>]*?/?[\s\t\r\n]*>");
            // A null value makes Regex.Matches throw ArgumentNullException.
            MatchCollection mcImg = reImg.Matches(value);

            if (mcImg.Count > 0)
            {
                // Replace removes every copy of the first tag's exact text, so a later identical
                // tag disappears as well.
                value = value.Replace(mcImg[0].Value, "");
            }

            return value;
        }
    }
}
